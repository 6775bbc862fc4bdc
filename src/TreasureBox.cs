/*
 * Binds each scene box item to the treasure data from TreasureMgr when it wakes, and replays every
 * item's tween when the manager reports a state change; the handler is removed again in OnDestroy.
 */
using DG.Tweening;
using PathologicalGames;
using System.Collections.Generic;
using UnityEngine;

public class TreasureBox : MonoBehaviour
{
    public static TreasureBox Instance;

    public List<BoxItem> boxItems = new List<BoxItem>();


    void Awake()
    {
        Instance = this;
        TreasureMgr.Instance.treasureStateChange += Instance_TreasureStateChange;

        List<TreasureDataInfo> infos = TreasureMgr.Instance.GetTreasureDataInfos();
        if (infos != null)
        {
            for (int i = 0; i < boxItems.Count; i++)
            {
                // Items take data by position, so the info list needs at least as many entries as
                // boxItems.
                boxItems[i].SetData(infos[i]);
                boxItems[i].Refresh();
            }
        }
    }

    void Start()
    {

    }

    void OnDestroy()
    {
        TreasureMgr.Instance.treasureStateChange -= Instance_TreasureStateChange;
    }

    private void Instance_TreasureStateChange()
    {
        for (int i = 0; i < boxItems.Count; i++)
        {
            boxItems[i].PlayerTween();
        }
    }

    /// <summary>
    /// Returns the first box that is not empty, or null when all are empty.
    /// </summary>
    public GameObject GetTreasureBox()
    {
        for (int i = 0; i < boxItems.Count; i++)
        {
            if (!boxItems[i].IsEmpty())
            {
                return boxItems[i].gameObject;
            }
        }
        return null;
    }

    /// <summary>
    /// 宝箱播放动画
    /// </summary>
    public void PlayBoxAnim(TreasureDataInfo info)
    {
        // info.index selects which box plays.
        boxItems[info.index].PlayAnim(info);
    }
}
