/*
 * Shows a prize wheel over a paused game, choosing between a level-completion wheel and an ad
 * wheel. InitData stores the wheel type before Show runs. Show then plays a native ad, pauses play
 * and turns on the matching wheel through SetShowTurnTabel. When a secondary panel closes, Resume
 * either offers the ad wheel or closes this panel. Hide resumes play and shows a closing native
 * ad.
 */
using UnityEngine;

/// <summary>
/// 转盘面板
/// </summary>
public class TurnTablePanel : BasePanel
{
    public static TurnTablePanel Instance;
    public TurnTable turnTable;
    public TurnTable adTurnTable;

    private TurnTableType curTurnTableType;

    public void InitData(TurnTableType turnTableType)
    {
        curTurnTableType = turnTableType;
    }

    public override void Init()
    {
        base.Init();
        // The static stays null until Init has run.
        Instance = this;
    }

    public override void Show()
    {
        base.Show();
        //原生开始广告
        AdManager.Instance.ShowAD(ADType.NativeStartAD, ADSpot.TurnTableStart, null, false);
        //暂停游戏
        GameController.Instance.Pause();
        SetShowTurnTabel(curTurnTableType);
    }

    /// <summary>
    /// 关闭二级界面
    /// </summary>
    public override void Resume()
    {
        base.Resume();
        // The ad wheel appears only when the cooldown is at or below zero and GameCount is at
        // least 3. Resetting the cooldown to adTurnTableCD right away stops the wheel from showing
        // again until the cooldown runs down.
        if (GameData.Instance.curAdTurnTableCD <= 0 && PlayerData.Instance.GameCount > 2)
        {
            GameData.Instance.curAdTurnTableCD = GameData.Instance.adTurnTableCD;
            SetShowTurnTabel(TurnTableType.ADTurnTable);
        }
        else
            OnCloseClick();
    }

    public void SetShowTurnTabel(TurnTableType turnTableType)
    {
        AudioManager.Instance.PlaySound(SoundName.TurntableAppear);
        curTurnTableType = turnTableType;
        // Both wheels are hidden first so that only the chosen one ends up active; any other type
        // leaves both hidden.
        turnTable.gameObject.SetActive(false);
        adTurnTable.gameObject.SetActive(false);

        switch (curTurnTableType)
        {
            case TurnTableType.CheckpointTurnTable:
                ++PlayerData.Instance.Level_CheckAdd;
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Level_CheckAdd, "Num", PlayerData.Instance.Level_CheckAdd.ToString());//关卡完成转盘展示次数
                turnTable.gameObject.SetActive(true);
                // The enum value cast to int is the lookup key for TurnTableSetting.
                turnTable.InitData(TurnTableSetting.Instance.GetTurnTableData((int)curTurnTableType));
                break;
            case TurnTableType.ADTurnTable:
                adTurnTable.gameObject.SetActive(true);
                adTurnTable.InitData(TurnTableSetting.Instance.GetTurnTableData((int)curTurnTableType));
                AdManager.Instance.AdShowStatistics(CollectInfoEvent.EventType.AD_turntable_Show);
                break;
            default:
                break;
        }
    }

    public override void Hide()
    {
        base.Hide();
        GameController.Instance.Resume();
        //原生结束广告
        AdManager.Instance.ShowAD(ADType.NativeEndAD, ADSpot.TurnTableEnd, null, false);
    }
}
