/*
 * Offers a rewarded video to open a treasure chest directly, then rolls and grants the chest's
 * rewards. InitData must set the chest id before Show, which sets the icon and tips, shows a
 * native ad, pauses the game and logs the show. OnAdClick plays the video: on success OpenTreasure
 * runs at once or is handed to GetRollChangePanel as its callback, and on failure the game
 * resumes. OpenTreasure picks an award group by weight, adds each prop to PlayerData and hands the
 * props and counts to OpenTreasurePanel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MaxTreasurePanel : BasePanel
{
    public static MaxTreasurePanel Instance;
    public TextMeshProUGUI tipsTxt;
    /// <summary>
    /// Read by Show and OpenTreasure to look up the chest setting, so InitData must set it before
    /// Show.
    /// </summary>
    int treasureId;//1,2,3
    public Image treasureIcon;
    /// <summary>
    /// Reset on each Show and set only when the video succeeds with the free toy option on; Hide
    /// reads it.
    /// </summary>
    bool rollChangeStarted;
    public TextMeshProUGUI bottomTipTxt;


    public override void Init()
    {
        base.Init();
        Instance = this;
    }

    public override void Show()
    {
        base.Show();
        rollChangeStarted = false;
        MonoSingletonBase<AdManager>.Instance.ShowAD(ADType.NativeStartAD, ADSpot.MaxTreasurePanelStart);
        tipsTxt.text = string.Format("是否观看广告直接打开{0}", TreasureSetting.Instance.GetTreasureSetting(treasureId).treasureName);

        // Id 1 sets only the icon, so bottomTipTxt keeps whatever text an earlier Show left in it.
        switch (treasureId)
        {
            case 1:
                treasureIcon.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, "icon-ptbx");
                break;
            case 2:
                treasureIcon.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, "icon-zbbx");
                bottomTipTxt.text = "打开有一定几率获得装备碎片";
                break;
            case 3:
                treasureIcon.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, "icon-jxbx");
                bottomTipTxt.text = "打开有一定几率获得觉醒胶囊";
                break;
        }
        MonoSingletonBase<GameController>.Instance.Pause();
        // The logged chest name comes from GameData.SkyTreasureType rather than from treasureId.
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AD_ChestIsFull_Show, "Type", TreasureSetting.Instance.GetTreasureSetting((int)SingletonBase<GameData>.Instance.SkyTreasureType).treasureName);
    }


    public override void Resume()
    {
        base.Resume();
        base.OnCloseClick();
    }


    private void OpenTreasure()
    {
        TreasureSettingStruct treasureSetting = TreasureSetting.Instance.GetTreasureSetting(treasureId);
        List<TreasureAward> treasureAwards = treasureSetting.treasureAwards;
        // Collects each award's pb weight so that GetRand can pick one award group.
        List<float> pbList = new List<float>();
        for (int i = 0; i < treasureAwards.Count; i++)
        {
            pbList.Add(treasureAwards[i].pb);
        }
        int rand = GetRand(pbList);
        List<PropType> propTypes = new List<PropType>(treasureAwards[rand].propTypes);


        List<int> awardCounts = new List<int>();
        int userCityIndex = SingletonBase<PlayerData>.Instance.MaxCityIndex + 1;

        List<TreasureAwardCity> treasureAwardCity = treasureSetting.treasureAwardCity;


        // Records whether this opening rolled an Equip_Clip; the counter below only advances for
        // chest 2 when none was rolled.
        bool c = false;
        for (int i = 0; i < propTypes.Count; i++)
        {
            List<int> counts = treasureSetting.GetAwardCounts(userCityIndex, propTypes[i]);
            // Scales Random.value to pick one count; with 3 entries, a value of 0.7 gives (int)2.1
            // = 2.
            int index = (int)(UnityEngine.Random.value * counts.Count);
            int addCount = counts[index];
            // A clip roll resets the counter and is replaced by one concrete clip id that is
            // granted once, so addCount is not used in this branch.
            if (propTypes[i] == PropType.Equip_Clip)
            {
                c = true;
                SingletonBase<PlayerTreasureData>.Instance.treasureDataParam.accruingTime = 0;
                // Removes from CanDrawIds each id whose clip the player already owns. Plane clips
                // match ids up to 16 and wing clips match ids above 16, and GetIndex(id) must
                // equal the one-based machine position followed by the clip value. For example,
                // machine j = 0 holding clip 3 gives "13".
                List<string> ids = SingletonBase<EquipClipData>.Instance.CanDrawIds();//还没达到15装备的ids
                List<MachineInfo> machineInfos = SingletonBase<PlayerEquipData>.Instance.equipData.planeList;
                for (int j = 0; j < machineInfos.Count; j++)
                {
                    for (int k = 0; k < machineInfos[j].clipList.Count; k++)
                    {
                        for (int u = 0; u < ids.Count; u++)
                        {
                            int id = int.Parse(ids[u]);
                            if (SingletonBase<EquipClipData>.Instance.GetIndex(id) == string.Format("{0}{1}", (j + 1), machineInfos[j].clipList[k]) && id <= 16)
                            {
                                ids.Remove(ids[u]);

                            }
                        }
                    }
                }
                List<MachineInfo> wingMachineInfos = SingletonBase<PlayerEquipData>.Instance.equipData.wingList;
                for (int j = 0; j < wingMachineInfos.Count; j++)
                {
                    for (int k = 0; k < wingMachineInfos[j].clipList.Count; k++)
                    {
                        for (int u = 0; u < ids.Count; u++)
                        {
                            int id = int.Parse(ids[u]);
                            if (SingletonBase<EquipClipData>.Instance.GetIndex(id) == string.Format("{0}{1}", (j + 1), wingMachineInfos[j].clipList[k]) && id > 16)
                            {
                                ids.Remove(ids[u]);
                            }
                        }
                    }
                }
                // With nothing left to draw, the entry is dropped and i is stepped back, so the
                // element that shifted into slot i is still handled. awardCounts gets nothing
                // here, which keeps both lists aligned.
                if (ids.Count < 1)
                {
                    propTypes.Remove(propTypes[i]);
                    i--;
                    continue;
                }
                else
                {
                    // Clip id strings are parsed and cast straight to PropType, so they double as
                    // prop values.
                    propTypes[i] = (PropType)int.Parse(ids[Random.Range(0, ids.Count)]);
                    CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.EquipUnitGet, "type", "宝箱获取");
                    SingletonBase<PlayerData>.Instance.AddPropNum(propTypes[i], 1);
                    awardCounts.Add(1);
                }

            }
            else
            {
                SingletonBase<PlayerData>.Instance.AddPropNum(propTypes[i], addCount);
                awardCounts.Add(addCount);
            }

        }


        // For chest 2 without a clip roll, accruingTime counts openings. Once it passes 2, which
        // is the third such opening starting from 0, it resets and one extra clip, filtered as
        // above, is appended as an award.
        if (treasureId == 2 )
        {
            if (!c)
            {
                SingletonBase<PlayerTreasureData>.Instance.treasureDataParam.accruingTime++;
                if (SingletonBase<PlayerTreasureData>.Instance.treasureDataParam.accruingTime > 2)
                {
                    SingletonBase<PlayerTreasureData>.Instance.treasureDataParam.accruingTime = 0;
                    List<string> ids = SingletonBase<EquipClipData>.Instance.CanDrawIds();//还没达到15装备的ids
                    List<MachineInfo> machineInfos = SingletonBase<PlayerEquipData>.Instance.equipData.planeList;
                    for (int j = 0; j < machineInfos.Count; j++)
                    {
                        for (int k = 0; k < machineInfos[j].clipList.Count; k++)
                        {
                            for (int u = 0; u < ids.Count; u++)
                            {
                                int id = int.Parse(ids[u]);
                                if (SingletonBase<EquipClipData>.Instance.GetIndex(id) == string.Format("{0}{1}", (j + 1), machineInfos[j].clipList[k]) && id <= 16)
                                {
                                    ids.Remove(ids[u]);

                                }
                            }
                        }
                    }
                    List<MachineInfo> wingMachineInfos = SingletonBase<PlayerEquipData>.Instance.equipData.wingList;
                    for (int j = 0; j < wingMachineInfos.Count; j++)
                    {
                        for (int k = 0; k < wingMachineInfos[j].clipList.Count; k++)
                        {
                            for (int u = 0; u < ids.Count; u++)
                            {
                                int id = int.Parse(ids[u]);
                                if (SingletonBase<EquipClipData>.Instance.GetIndex(id) == string.Format("{0}{1}", (j + 1), wingMachineInfos[j].clipList[k]) && id > 16)
                                {
                                    ids.Remove(ids[u]);

                                }
                            }
                        }
                    }

                    // If no clip can be drawn, no extra award is given, though the counter has
                    // already been reset.
                    if (ids.Count > 0)
                    {
                        PropType _propType = (PropType)int.Parse(ids[Random.Range(0, ids.Count)]);
                        SingletonBase<PlayerData>.Instance.AddPropNum(_propType, 1);
                        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.EquipUnitGet, "type", "宝箱获取");
                        propTypes.Add(_propType);
                        awardCounts.Add(1);
                    }
                }
            }
        }
       

        // propTypes and awardCounts are index-aligned for the result panel.
        OpenTreasurePanel.Instance.InitData(treasureId, propTypes, awardCounts, false);
        UIManager.Instance.ShowPanel(PanelType.OpenTreasurePanel);
    }

    public void OnAdClick()
    {
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AD_ChestIsFull_Click, "Type", TreasureSetting.Instance.GetTreasureSetting((int)SingletonBase<GameData>.Instance.SkyTreasureType).treasureName);
        MonoSingletonBase<AdManager>.Instance.ShowAD(ADType.RewardVideoAD, ADSpot.VideoMaxTreasure, (isSuccess) =>
        {
            if (isSuccess)
            {

                // The grant is deferred: GetRollChangePanel gets OpenTreasure as its callback, and
                // rollChangeStarted stops Hide from resuming the game.
                if (BuildSetting.Instance.isOpenFreeToy)
                {
                    rollChangeStarted = true;
                    GetRollChangePanel.Instance.InitData(OpenTreasure, true);
                    UIManager.Instance.ShowPanel(PanelType.GetRollChangePanel);
                }
                else
                {
                    OpenTreasure();
                }
            }
            else
            {
                // A failed video resumes the game that Show paused.
                MonoSingletonBase<GameController>.Instance.Resume();
            }
        });
    }
    public void InitData(int treasureId)
    {
        this.treasureId = treasureId;
    }
    /// <summary>
    /// Weighted pick: sums the weights, scales Random.value to that total, then walks the list,
    /// subtracting each weight until the point falls inside one. Weights 1, 3, 6 with a value of
    /// 0.5 give point 5: 5 is not below 1, leaving 4; 4 is not below 3, leaving 1; 1 is below 6, so
    /// it returns 2. The last return covers a point equal to the total.
    /// </summary>
    public static int GetRand(List<float> probs)
    {
        float total = 0;
        for (int i = 0; i < probs.Count; i++)
        {
            total += probs[i];
        }
        float randomPoint = UnityEngine.Random.value * total;
        for (int i = 0; i < probs.Count; i++)
        {
            if (randomPoint < probs[i])
            {
                return i;
            }
            else
            {
                randomPoint -= probs[i];
            }
        }
        return probs.Count - 1;
    }

    public override void Hide()
    {
        base.Hide();
        MonoSingletonBase<AdManager>.Instance.ShowAD(ADType.NativeEndAD, ADSpot.MaxTreasurePanelEnd);
        // With the free toy option on and GetRollChangePanel opened, resuming is left to the
        // flow started from GetRollChangePanel.
        if (!BuildSetting.Instance.isOpenFreeToy || !rollChangeStarted)
        {
            MonoSingletonBase<GameController>.Instance.Resume();
        }
    }
}
