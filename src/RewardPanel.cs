/*
 * Shows one or more rewards in a fixed set of RewardItem slots and hides the unused ones.
 * CloseOnClick first shows each queued reward in turn in the first slot; the panel closes only
 * when the queue is empty. OnClose is then invoked once and cleared. Init empties the queue, and
 * Instance is set there.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RewardPanel : BasePanel
{
    /// <summary>
    /// Assigned in Init, so it stays null until the panel has been initialised.
    /// </summary>
    public static RewardPanel Instance;

    public System.Action OnClose;
    
    public List<RewardItem> rewardList = new List<RewardItem>();

    private Queue<RewardQueue> rewardQuenes = new Queue<RewardQueue>();

    public override void Init()
    {
        base.Init();
        Instance = this;
        rewardQuenes.Clear();
    }
    
    /// <summary>
    /// Shows a single reward using explicit sprite names. It replaces any earlier close callback,
    /// including with null.
    /// </summary>
    public void Init(string iconName, string bgName, string propName, int count, System.Action closeAction = null)
    {
        for (int i = 0; i < rewardList.Count; i++)
        {
            if (i == 0)
            {
                rewardList[i].gameObject.SetActive(true);
                rewardList[i].Init(iconName,bgName, propName, count);
            }
            else
            {
                rewardList[i].gameObject.SetActive(false);
            }
        }

        this.OnClose = closeAction;
    }

    //加入队列
    public void AddQueueReward(RewardQueue rewardQueue)
    {
        rewardQuenes.Enqueue(rewardQueue);
    }

    /// <summary>
    /// Only the first slot is used; every other slot is hidden.
    /// </summary>
    public void InitData(int propType, int propCount)
    {
        for (int i = 0; i < rewardList.Count; i++)
        {
            if (i == 0)
            {
                rewardList[i].gameObject.SetActive(true);
                rewardList[i].Init(propType, propCount, panelType: PanelType.None);
            }
            else
            {
                rewardList[i].gameObject.SetActive(false);
            }
        }
    }
    
    /// <summary>
    /// Slot i shows entry i, and slots past the array are hidden. Entries beyond the slot count are
    /// not shown. propCountArr must be at least as long as each shown entry index.
    /// </summary>
    public void InitData(int[] propTypeArr, int[] propCountArr)
    {
        for (int i = 0; i < rewardList.Count; i++)
        {
            if (i < propTypeArr.Length)
            {
                rewardList[i].gameObject.SetActive(true);
                rewardList[i].Init(propTypeArr[i], propCountArr[i], panelType: PanelType.None);
            }
            else
            {
                rewardList[i].gameObject.SetActive(false);
            }
        }
    }
    
    public void InitData(PropType[] propTypeArr, int[] propCountArr)
    {
        for (int i = 0; i < rewardList.Count; i++)
        {
            if (i < propTypeArr.Length)
            {
                rewardList[i].gameObject.SetActive(true);
                rewardList[i].Init((int)propTypeArr[i], propCountArr[i], panelType: PanelType.None);
            }
            else
            {
                rewardList[i].gameObject.SetActive(false);
            }
        }
    }

    public void CloseOnClick()
    {
        // Clicks during the open or close animation are ignored.
        if ( this.isClosing || this.isOpening)
        {
            return;
        }

        AudioManager.Instance.PlaySound(SoundName.ButtonClick);

        //判断队列中是否仍有未领取奖励，有的话继续显示
        if (rewardQuenes.Count > 0)
        {
            var temp = rewardQuenes.Dequeue();
            InitData(temp.propTypeArr, temp.propCountArr);
        }
        else
        {
            OnCloseClick();
            if (OnClose != null)
            {
                OnClose();
                // The callback is cleared so it runs only once. The InitData overloads never touch
                // it, so it persists across queued rewards.
                OnClose = null;
            }
        }
    }

    public override void Hide()
    {
        base.Hide();
    }

    public override void Show()
    {
        base.Show();
        
        AudioManager.Instance.PlaySound(SoundName.Reward);
    }
}
