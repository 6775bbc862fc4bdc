// Stand-in for the ad SDK behind ADInterface: no ads are shown. A rewarded video is reported as
// watched to the end (its callback runs on the next frame, as an SDK's callback arrives later);
// other ads are reported as shown. Tests can see every request and turn the answers.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class AdService
{
    /// <summary>Answer of the next rewarded videos: true = watched to the end, false = closed early.</summary>
    public static bool VideoWatched { get; set; } = true;
    /// <summary>Whether a rewarded video is ready to show (IsRewardedVideoReady).</summary>
    public static bool VideoReady { get; set; } = true;
    public static bool Initialized { get; private set; }
    /// <summary>Every ad shown: (kind, spot); kind is "RewardedVideo" or the ad type asked for.</summary>
    public static List<(string kind, string spot)> Shown { get; } = new List<(string, string)>();

    static readonly List<Action> pending = new List<Action>();

    static AdService()
    {
        Engine.FrameUpdated += () =>
        {
            var due = pending.ToArray();
            pending.Clear();
            foreach (var a in due)
            {
                try { a(); }
                catch (Exception e) { Engine.Exceptions.Add(e); Debug.LogException(e); }
            }
        };
        Engine.ResetDone += () => { pending.Clear(); Shown.Clear(); Initialized = false; VideoWatched = true; VideoReady = true; };
    }

    public static void Init(Action onReady)
    {
        Initialized = true;
        onReady?.Invoke();
    }

    public static bool IsRewardedVideoReady(string spot) => VideoReady;

    public static void ShowRewardedVideo(string spot, Action<bool> onClosed)
    {
        Shown.Add(("RewardedVideo", spot));
        bool watched = VideoReady && VideoWatched;
        pending.Add(() => onClosed?.Invoke(watched));
    }

    public static void ShowAd(string kind, string spot) => Shown.Add((kind, spot));
}
