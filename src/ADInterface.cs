/*
 * Wraps AdService for the game: Init starts the SDK and marks AdManager ready once the SDK calls
 * back, IsADEnable asks whether a rewarded video is loaded for a spot, and the two Send methods
 * show ads keyed by the spot's enum name.
 */
using System;

/// <summary>
/// 广告SDK接口：初始化SDK，查询广告是否可用，播放激励视频和其他广告。
/// 视频看完后先做成功统计，再回调调用者。
/// </summary>
public class ADInterface : MonoSingletonBase<ADInterface>
{
    public override void Init()
    {
        AdService.Init(() =>
        {
            MonoSingletonBase<AdManager>.Instance.SetReady();
        });
    }

    public bool IsADEnable(ADSpot adSpot)
    {
        return AdService.IsRewardedVideoReady(adSpot.ToString());
    }

    /// <summary>
    /// 激励视频，callback(true)表示看完
    /// </summary>
    public void SendADVideoEvent(ADType adType, ADSpot adSpot, Action<bool> callback)
    {
        AdService.ShowRewardedVideo(adSpot.ToString(), (isSuccess) =>
        {
            if (isSuccess)
            {
                // Recorded before the caller's callback runs, and only when the video was watched
                // to the end.
                MonoSingletonBase<AdManager>.Instance.AdSuccessStatistics(adSpot.ToString());
            }
            callback(isSuccess);
        });
    }

    /// <summary>
    /// 插屏、原生、横幅等没有结果的广告
    /// </summary>
    public void SendADEvent(ADType adType, ADSpot adSpot)
    {
        AdService.ShowAd(adType.ToString(), adSpot.ToString());
    }
}
