using System.Collections.Generic;

/// <summary>
/// 装备碎片表。Row id is the PropType number of the clip (Plane_Clip_1_1 = 5 .. Wing_Clip_3_3 =
/// 25); ids up to 16 are plane clips, the rest wing clips. index is the machine number followed by
/// the clip number, as held in MachineInfo.clipList, e.g. "23" for Plane_Clip_2_3.
/// </summary>
public class EquipClipData : ConfigTable<EquipClipData, EquipClipData.Row>
{
    public class Row : ConfigRow
    {
        public string index;
        public int equipId;  //飞机或翅膀的id
    }

    /// <summary>
    /// 可以抽取的碎片id。A new list on every call, since callers remove the clips already held.
    /// </summary>
    public List<string> CanDrawIds()
    {
        List<string> ids = new List<string>();
        foreach (int id in Rows.Keys)
        {
            ids.Add(id.ToString());
        }
        return ids;
    }

    public string GetIndex(int id)
    {
        return Row(id).index;
    }

    public int GetEquipId(int id)
    {
        return Row(id).equipId;
    }
}
