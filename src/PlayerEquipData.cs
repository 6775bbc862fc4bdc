/*
 * Keeps plane and wing state in an EquipDataParam, which the PlayerEquipData constructor
 * deserializes from the InitData string and SaveData serializes back. Planes and wings are
 * addressed by 1-based ids that map to list position id - 1, and each entry carries a level and a
 * clipList. Setters and add methods raise the matching Action<int> event after they write, while
 * the getters and total-level sums only read. HasClipUnLock compares the held clips with the
 * drawable ids reported by EquipClipData to tell whether any drawable id is left unmatched.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// 飞机翅膀持久化存储类
/// </summary>
public class EquipDataParam
{
    public int planeId;
    public int wingId;
    public int selectPlaneId;
    public int selectWingId;
    
    public List<MachineInfo> planeList = new List<MachineInfo>();
    public List<MachineInfo> wingList = new List<MachineInfo>();
}

public class PlayerEquipData : IJsonData<PlayerEquipData>
{
    public EquipDataParam equipData;

    public PlayerEquipData() 
    {
        string data = InitData("PlayerEquipData", true, false);
        equipData = JsonConvert.DeserializeObject<EquipDataParam>(data);
        // A list that deserializes empty is seeded with four plane entries and three wing entries,
        // so ids 1 to 4 and 1 to 3 are addressable on a fresh profile; non-empty lists are kept as
        // loaded.
        if (equipData.planeList.Count==0)
        {
            for(int i = 0; i < 4; i++)
            {
                equipData.planeList.Add(new MachineInfo());
            }
        }
        if (equipData.wingList.Count == 0)
        {
            for (int i = 0; i < 3; i++)
            {
                equipData.wingList.Add(new MachineInfo());
            }
        }
    }
    
    /// <summary>
    /// The clip and level events get the 1-based id of the plane or wing that changed, and the id
    /// events get the newly assigned value.
    /// </summary>
    public Action<int> PlaneClipChange;
    public Action<int> WingClipChange;
    public Action<int> PlaneLevelChange;
    public Action<int> WingLevelChange;
    public Action<int> PlaneIdChange;
    public Action<int> WingIdChange;
    public Action<int> SelectPlaneIdChange;
    public Action<int> SelectWingIdChange;
    
    public int PlaneId
    {
        get { return equipData.planeId; }
        set 
        { 
            equipData.planeId = value;
            if (PlaneIdChange!=null)
            {
                PlaneIdChange(value);
            }
        }
    }
    public int WingId
    {
        get { return equipData.wingId; }
        set 
        { 
            equipData.wingId = value;
            if (WingIdChange != null)
            {
                WingIdChange(value);
            }
        }
    }

    public int SelectPlaneId
    {
        get { return equipData.selectPlaneId; }
        set
        {
            equipData.selectPlaneId = value;
            if (SelectPlaneIdChange != null)
            {
                SelectPlaneIdChange(value);
            }
        }
    }
    public int SelectWingId
    {
        get { return equipData.selectWingId; }
        set
        {
            equipData.selectWingId = value;
            if (SelectWingIdChange != null)
            {
                SelectWingIdChange(value);
            }
        }
    }

    public List<int> GetPlaneClipList(int planeId)
    {
        // Ids are 1-based, so plane 1 is planeList[0], and id 0 or an id above the count throws;
        // the stored list itself is returned, so a caller's edits bypass PlaneClipChange.
        return equipData.planeList[planeId - 1].clipList;
    }

    /// <summary>
    /// A clip index already in the list is ignored, so duplicates are never stored and no event
    /// fires for them.
    /// </summary>
    public void AddPlaneClip(int planeId,int clipIndex)
    {
        if(equipData.planeList[planeId-1].clipList.Contains(clipIndex))
        {
            return;
        }
        equipData.planeList[planeId - 1].clipList.Add(clipIndex);
        if(PlaneClipChange!=null)
        {
            PlaneClipChange(planeId);
        }
    }

    /// <summary>
    /// An id beyond the list count returns false instead of throwing; otherwise a level of 0 or
    /// more counts as unlocked, so level -1 is locked, and id 0 gets -1 from GetPlaneLevel and so
    /// returns false.
    /// </summary>
    public bool UnLockPlane(int id)
    {
        if (equipData.planeList.Count < id)
        {
            return false;
        }
        return ( GetPlaneLevel(id) >= 0);
    }
    /// <summary>
    /// Same rule for wings, but GetWingLevel has no guard for id &lt; 1, so an id of 0 or below
    /// throws here.
    /// </summary>
    public bool UnLockWing(int id)
    {
        if (equipData.wingList.Count < id)
        {
            return false;
        }
        return (GetWingLevel(id) >= 0);
    }

    public int GetPlaneLevel(int planeId)
    {
        if (planeId < 1)
        {
            return -1;
        }
        return equipData.planeList[planeId - 1].level;
    }

    /// <summary>
    /// Adds levelCount, default 1, with no upper bound, then raises PlaneLevelChange with the plane
    /// id.
    /// </summary>
    public void AddPlaneLevel(int planeId,int levelCount=1)
    {
        equipData.planeList[planeId - 1].level += levelCount;
        if (PlaneLevelChange != null)
        {
            PlaneLevelChange(planeId);
        }
    }
    
    public List<int> GetWingClipList(int wingId)
    {
        return equipData.wingList[wingId - 1].clipList;
    }

    public void AddWingClip(int wingId,int clipIndex)
    {
        if (equipData.wingList[wingId-1].clipList.Contains(clipIndex))
        {
            return;
        }
        equipData.wingList[wingId - 1].clipList.Add(clipIndex);
        if (WingClipChange != null)
        {
            WingClipChange(wingId);
        }
    }

    public int GetWingLevel(int wingId)
    {
        return equipData.wingList[wingId - 1].level;
    }

    public void AddWingLevel(int wingId,int levelCount=1)
    {
        equipData.wingList[wingId - 1].level += levelCount;
        if (WingLevelChange != null)
        {
            WingLevelChange(wingId);
        }
    }

    public void SaveData()
    {
        SaveData(JsonConvert.SerializeObject(equipData));
    }

    /// <summary>
    /// 获取装备总等级
    /// </summary>
    /// <returns></returns>
    public int GetTotalEquipLevel()
    {
        // Levels of 0 or below are skipped, so locked entries never lower the sum; for example,
        // plane levels -1, 2, 0, 3 and wing levels 1, -1, 0 give 6.
        int totalLevel = 0;
        for (int i = 0; i < equipData.planeList.Count; i++)
        {
            if(equipData.planeList[i].level <= 0)
            {
                continue;
            }
            totalLevel += equipData.planeList[i].level;
        }

        for (int i = 0; i < equipData.wingList.Count; i++)
        {
            if (equipData.wingList[i].level <= 0)
            {
                continue;
            }
            totalLevel += equipData.wingList[i].level;
        }
        return totalLevel;
    }

    /// <summary>
    /// 获取飞机总等级
    /// </summary>
    /// <returns></returns>
    public int GetTotalPlaneLevel()
    {
        int totalLevel = 0;
        for (int i = 0; i < equipData.planeList.Count; i++)
        {
            if (equipData.planeList[i].level <= 0)
            {
                continue;
            }
            totalLevel += equipData.planeList[i].level;
        }
        return totalLevel;
    }

    /// <summary>
    /// 获取翅膀总等级
    /// </summary>
    /// <returns></returns>
    public int GetTotalWingLevel()
    {
        int totalLevel = 0;
        for (int i = 0; i < equipData.wingList.Count; i++)
        {
            if (equipData.wingList[i].level <= 0)
            {
                continue;
            }
            totalLevel += equipData.wingList[i].level;
        }
        return totalLevel;
    }

    /// <summary>
    /// 是否滑动解锁
    /// </summary>
    /// <returns></returns>
    public bool HasClipUnLock()
    {
        // Candidates come from EquipClipData, and the lists are read through the PlayerEquipData
        // singleton instance rather than through this object; matched ids are removed from the
        // returned id list in place.
        List<string> clipIdsCanDrawAfter = SingletonBase<EquipClipData>.Instance.CanDrawIds();
        List<MachineInfo> airplanes = SingletonBase<PlayerEquipData>.Instance.equipData.planeList;
        for (int i = 0; i < airplanes.Count; i++)
        {
            for (int j = 0; j < airplanes[i].clipList.Count; j++)
            {
                for (int z = 0; z < clipIdsCanDrawAfter.Count; z++)
                {
                    // Ids are expected to be numeric strings, since int.Parse throws on any other
                    // text.
                    int index = int.Parse(clipIdsCanDrawAfter[z]);
                    // A candidate matches when GetIndex returns the plane number followed by the
                    // clip index, so plane 2 with clip 3 gives "23"; only ids up to 16 are checked
                    // against planes.
                    if (SingletonBase<EquipClipData>.Instance.GetIndex(index) == $"{i + 1}{airplanes[i].clipList[j]}" && index <= 16)
                    {
                        clipIdsCanDrawAfter.Remove(clipIdsCanDrawAfter[z]);
                    }
                }
            }
        }

        List<MachineInfo> wings = SingletonBase<PlayerEquipData>.Instance.equipData.wingList;
        for (int m = 0; m < wings.Count; m++)
        {
            for (int n = 0; n < wings[m].clipList.Count; n++)
            {
                for (int j = 0; j < clipIdsCanDrawAfter.Count; j++)
                {
                    int index = int.Parse(clipIdsCanDrawAfter[j]);
                    // Wings use the same key built from the wing number and clip index, but only
                    // ids above 16 are checked.
                    if (SingletonBase<EquipClipData>.Instance.GetIndex(index) == $"{m + 1}{wings[m].clipList[n]}" && index > 16)
                    {
                        clipIdsCanDrawAfter.Remove(clipIdsCanDrawAfter[j]);
                    }
                }
            }
        }

        // True means at least one drawable id matched no held plane or wing clip.
        return clipIdsCanDrawAfter.Count > 0;
    }
}
