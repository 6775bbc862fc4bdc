/*
 * A checkpoint pickup. On init it drops a reward item just in front of itself and keeps a
 * reference so Recycle can return it. On pickup it hides itself and raises the speed level in both
 * the move data and the move controller. It then counts the checkpoint, sends two analytics
 * events, and opens either the turntable panel or the ad reward panel, depending on build
 * settings.
 */
using UnityEngine;

public class CheckPointProp : PropBase {
    ItemBase dropTran;
    int dropIndex;
    public override void InitData(int id)
    {
        base.InitData(id);

        bool noInstallKey = false;

        // The drop sits 2 units lower in z, so the approaching player reaches it before the
        // checkpoint. dropIndex is filled in through ref.
        dropTran = SingletonBase<DropItemManager>.Instance.DropReward(transform.position - new Vector3(0, 0, 2), ref dropIndex, noInstallKey);
    }

    public override void GetItem()
    {
        base.GetItem();

        Hide();

        // Both speed levels are raised together so the stored data and the live controller stay in
        // step.
        PlayerMoveData.Instance.AddSpeedLevel();
        PlayerController.Instance.playerMoveController.AddSpeedLevel();

        SingletonBase<GameData>.Instance.GoThroughCheckPoint += 1;

        // The city index is reported 1-based.
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Level_Check, new string[] { "Level", (SingletonBase<PlayerData>.Instance.CurCityIndex + 1).ToString() });
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Level_CheckOnce, new string[] { "Count", SingletonBase<GameData>.Instance.GoThroughCheckPoint.ToString() });

        if (BuildSetting.Instance.isOpenTurnTable)
        {
            TurnTablePanel.Instance.InitData(TurnTableType.CheckpointTurnTable);
            UIManager.Instance.ShowPanel(PanelType.TurnTablePanel);
        }
        else
        {
            UIManager.Instance.ShowPanel(PanelType.ADReward3Panel);
        }
    }

    public override void Recycle()
    {
        base.Recycle();

        // The null check and reset keep a second Recycle from returning the same drop twice.
        if (dropTran != null)
        {
            SingletonBase<DropItemManager>.Instance.Recycle(dropTran.transform);
            dropTran = null;
        }
    }
}
