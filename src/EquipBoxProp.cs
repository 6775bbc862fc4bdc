/*
 * Sky-scene treasure pickup: InitData reads the current SkyTreasureType and shows the model
 * matching it, and GetItem hides the prop, plays a sound, logs the reward and tries to add that
 * treasure. It then either opens the max-treasure panel or shows a tip, plays the prop effect and
 * counts one collected treasure.
 */
using DG.Tweening;
using UnityEngine;

public class EquipBoxProp : PropBase
{
    public GameObject equipBox;
    public GameObject roleEffectBox;

    /// <summary>
    /// Captured in InitData, so if SkyTreasureType changes later, GetItem logs the new type but
    /// still adds this one.
    /// </summary>
    TreasureType treasureType;

    public override void InitData(int id)
    {
        base.InitData(id);
        treasureType = SingletonBase<GameData>.Instance.SkyTreasureType;
        equipBox.SetActive(treasureType==TreasureType.EquipBox);
        roleEffectBox.SetActive(treasureType == TreasureType.RoleEffectBox);
    }
    public override void GetItem()
    {
        base.GetItem();
        Hide();
        AudioManager.Instance.PlaySound(SoundName.GetProp);
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Level_SkySceneReward,
            new string[] { "Type",SingletonBase<GameData>.Instance.SkyTreasureType.ToString()});
        //添加宝箱之前看下当前是否有最大的宝箱，有的话弹出提示
        if (MonoSingletonBase<TreasureMgr>.Instance.AddTreasure((int)treasureType) < 0)
        {
            // A negative result from AddTreasure means the treasure was not added; the panel is
            // given the type before it is shown.
            MaxTreasurePanel.Instance.InitData((int)treasureType);
            UIManager.Instance.ShowPanel(PanelType.MaxTreasurePanel);
        }
        else
        {
            GameUIPanel.Instance.PlayTipsAnim(PopTipsType.Treasure, (int)treasureType);
        }
        PlayerController.Instance.playerPropController.PropEffect();
        SingletonBase<GameData>.Instance.ColletTreasure += 1;
    }
}
