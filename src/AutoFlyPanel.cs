/*
 * Offers a flight power-up while pausing the run. In the player's first game the flight is free
 * and the panel cannot be dismissed without taking it; later games require a rewarded video and
 * show a close button. Hide always resumes the game and shows the native end ad.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AutoFlyPanel : BasePanel
{
    public TextMeshProUGUI descTxt;
    public TextMeshProUGUI titleTxt;

    public GameObject BtnVideo;
    public GameObject BtnFree;

    public Button BtnClose;

    public override void Show()
    {
        base.Show();
        // GameCount 1 shows only the free button and hides close, so the free flight is the only
        // exit; every other count shows the video button and close and records an ad-show
        // statistic.
        if (SingletonBase<PlayerData>.Instance.GameCount == 1)
        {
            descTxt.text = "获得 <size=88><color=#FFF6B5>8</color></size> 秒飞行能力！";
            BtnVideo.SetActive(false);
            BtnFree.SetActive(true);
            BtnClose.gameObject.SetActive(false);
        }
        else
        {
            descTxt.text = "观看视频获得 <size=88><color=#FFF6B5>8</color></size> 秒飞行能力！";
            BtnVideo.SetActive(true);
            BtnFree.SetActive(false);
            BtnClose.gameObject.SetActive(true);
            MonoSingletonBase<AdManager>.Instance.AdShowStatistics(CollectInfoEvent.EventType.AD_StartAircraft_Show);
        }
        MonoSingletonBase<AdManager>.Instance.ShowAD(ADType.NativeStartAD, ADSpot.AutoFlyPanelStart);
        MonoSingletonBase<GameController>.Instance.Pause();
    }

    public void OnAdFlyClick()
    {
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AD_StartAircraft_Click, new string[] { "ckick", SingletonBase<PlayerData>.Instance.GetCityTotalLevel().ToString() });
        // When the VideoSkill ad spot is not enabled, the click does nothing and the panel stays
        // open.
        if (MonoSingletonBase<AdManager>.Instance.IsEnable(ADSpot.VideoSkill))
        {
            MonoSingletonBase<AdManager>.Instance.ShowAD(ADType.RewardVideoAD, ADSpot.VideoSkill, (isSuccess) =>
            {
                if (isSuccess)
                {
                    // An existing flight is not restarted, but the panel still closes after the
                    // video finishes or fails.
                    if (!SingletonBase<GameData>.Instance.IsAircraft)
                    {
                        PlayerController.Instance.playerMoveController.StartFly(PlayerMoveController.FlyType.AdFly, 1);
                    }
                }
                OnCloseClick();
            });
        }
    }

    public void OnFreeClick()
    {
        if (!SingletonBase<GameData>.Instance.IsAircraft)
        {
            PlayerController.Instance.playerMoveController.StartFly(PlayerMoveController.FlyType.AdFly, 1);
        }
        OnCloseClick();
    }

    /// <summary>
    /// Resumes unconditionally, undoing the Pause from Show however the panel was closed.
    /// </summary>
    public override void Hide()
    {
        base.Hide();
        MonoSingletonBase<GameController>.Instance.Resume();
        MonoSingletonBase<AdManager>.Instance.ShowAD(ADType.NativeEndAD, ADSpot.AutoFlyPanelEnd);
    }
}
