/*
 * Floats a clickable reward packet around the screen, bounces it off a fixed rectangle, and trades
 * a rewarded video ad for crystals. Init picks one of four diagonal directions, Show starts the
 * movement, and Update moves the packet and reflects it at the edges each frame. PacketOnClick
 * plays the ad and, on success, attaches a follow-up panel to RewardPanel before granting the
 * reward. PacketCount limits how many times the packet can be claimed.
 */
using System.Collections.Generic;
using UnityEngine;

public class PacketManager : MonoBehaviour
{
    /// <summary>
    /// Bounds are compared against world position: the packet stays inside while |x| &lt; 450 and
    /// -370 &lt; y &lt; 810.
    /// </summary>
    float boardX = 450;
    float boardUp = 810;
    float boardDown = -370;
    float moveSpeed = 200;

    bool isMove;
    Vector3 moveDirection;
    List<Vector3> dirList = new List<Vector3>()
    {
        new Vector3(-1,-1,0),
        new Vector3(-1,1,0),
        new Vector3(1,-1,0),
        new Vector3(1,1,0)
    };

    public void Init()
    {
        // The integer Random.Range excludes its upper bound, so 0..3 picks one of the four
        // diagonals; normalizing turns (1,1,0) into about (0.707, 0.707, 0), keeping speed at 200
        // along the path.
        moveDirection = dirList[Random.Range(0, 4)];
        moveDirection = moveDirection.normalized;
    }

    public void Show()
    {
        // Once more than one packet has been claimed the object is deactivated, which stops Update
        // from running.
        if (PlayerData.Instance.PacketCount > 1)
        {
            gameObject.SetActive(false);
        }

        isMove = true;
    }

    void Update()
    {
        if (isMove)
        {
            transform.Translate(moveDirection * moveSpeed * Time.deltaTime);
            CheckOutBounds();
        }
    }

    public void CheckOutBounds()
    {
        Vector3 pos = transform.position;
        if (Mathf.Abs(pos.x) < boardX && pos.y < boardUp && pos.y > boardDown)
        {
            return;
        }

        // Only the first exceeded side is handled per frame, x before y, so a corner overshoot
        // clamps x now and y on the next frame.
        Vector3 normal = Vector3.one;
        if (pos.x < -boardX)
        {
            pos.x = -boardX;
            normal = Vector3.right;
        }
        else if (pos.x > boardX)
        {
            pos.x = boardX;
            normal = Vector3.left;
        }
        else if (pos.y < boardDown)
        {
            pos.y = boardDown;
            normal = Vector3.up;
        }
        else if (pos.y > boardUp)
        {
            pos.y = boardUp;
            normal = Vector3.down;
        }

        transform.position = pos;

        // Reflects the direction about the wall normal as d - 2(d·n)n: moving (0.707, 0.707) into
        // the right wall with normal (-1,0,0) gives (-0.707, 0.707).
        moveDirection -= 2 * Vector3.Dot(moveDirection, normal) * normal;
        moveDirection = moveDirection.normalized;
    }

    public void PacketOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);

        //设置关卡数参数
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AD_Award_Click, new string[] { "click", PlayerData.Instance.GetCityTotalLevel().ToString() });

        AdManager.Instance.ShowAD(ADType.RewardVideoAD, ADSpot.VideoPacket, (isSuccess) =>
        {
            if (isSuccess)
            {
                // The follow-up panel depends on build flags and is attached to
                // RewardPanel.OnClose before GetReward opens the panel; with neither flag set, no
                // follow-up panel is attached.
                if (BuildSetting.Instance.isOpenFreeToy)
                {
                    RewardPanel.Instance.OnClose = () =>
                    {
                        UIManager.Instance.ShowPanel(PanelType.GetRollChangePanel);
                    };
                }
                else if (BuildSetting.Instance.isOpenCashTurnTable) //原本的抽奖系统
                {
                    RewardPanel.Instance.OnClose = () =>
                    {
                        // The first five ad rewards each open the lucky reward panel and are
                        // counted; after that the turntable panel opens instead.
                        if (PlayerCashTurnTableData.Instance.WatchAdCount < 5)
                        {
                            PlayerCashTurnTableData.Instance.WatchAdCount += 1;
                            UIManager.Instance.ShowPanel(PanelType.CashLuckyRewardPanel);
                        }
                        else
                        {
                            UIManager.Instance.ShowPanel(PanelType.GoCashTurnTablePanel);
                        }
                    };
                }

                GetReward();
            }
        });
    }

    void GetReward()
    {
        var propType = PropType.Crystal;
        // The crystal reward grows with the highest city index: index 3 gives 3 * 10 + 60 = 90.
        var num = PlayerData.Instance.MaxCityIndex * 10 + 60;
        
        RewardPanel.Instance.InitData((int)propType, num);
        UIManager.Instance.ShowPanel(PanelType.RewardPanel);
        PlayerData.Instance.AddPropNum(propType, num);
        PlayerData.Instance.PacketCount += 1;

        if (PlayerData.Instance.PacketCount > 1)
        {
            gameObject.SetActive(false);
        }
    }
}
