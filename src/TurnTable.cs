/*
 * Drives a prize wheel. A countdown on the start button either closes the panel or switches to the
 * ad wheel if the player never presses it. Pressing it asks TurnTableMgr for an award and a stop
 * angle. Update then runs a state machine: Start accelerates the pointer and background over
 * `accelerate` seconds, Prepared holds maximum speed until `duration` has elapsed, and End eases
 * toward the target angle. On arrival lights flash and GetAward passes the award to TurnTableMgr.
 * Alongside this, a swing tween on the pointer image is scaled down during early acceleration and
 * as the wheel nears its stop. InitData must run before the countdown expires, because Update
 * reads turnTableData.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TurnTable : MonoBehaviour
{
    public Transform pointer;

    public Image pointerLight;

    public GameObject shipBG;
    public GameObject turnBG;
   
    public Image pointerImg;  
    UITweenData pointerImgData;

    /// <summary>
    /// Ensures only one swing sequence runs at a time; the sequence's completion callback clears
    /// it.
    /// </summary>
    bool isPointTweeing;

    public CanvasGroup lightCg;

    public Button turnBtn;
    public TMPro.TextMeshProUGUI turnBtnTxt;

    public List<TurnTableItem> turnTableItems;

    TurnTableData turnTableData;
    TurnTableAward award;

    State curState;

    /// <summary>
    /// The countdown is active from creation, and curIntTime holds the last whole second so the
    /// tick sound plays once per second.
    /// </summary>
    bool autoClose = true;
    float curTime = 4;
    int curIntTime = 4;

    /// <summary>
    /// endAngle is the negative target rotation, tmpAngle the current angle while ending, and
    /// factor the acceleration fraction from 0 to 1.
    /// </summary>
    float endAngle;
    float time;
    float tmpAngle;
    float factor;

    Sequence seqPointer;
    const int countDownTime = 4;


    /// <summary>
    /// None means idle, Start is accelerating, Prepared is at full speed and End is easing to the
    /// stop.
    /// </summary>
    public enum State
    {
        None,
        Start,
        Prepared,
        End,
    }

    private void Awake()
    {
        pointerImgData = new UITweenData(pointerImg.transform);
    }

    void Update()
    {
        if (autoClose)
        {
            curTime -= Time.deltaTime;
            turnBtnTxt.text = string.Format("启动 ({0})", ((int)curTime).ToString());
            // Stops slightly above zero. The ordinary wheel (id 1) switches to the ad wheel if its
            // cooldown has expired and more than two games have been played, resetting the
            // cooldown when the reward panel closes; otherwise it closes. The ad wheel (id 2) just
            // closes.
            if (curTime <= 0.1f)
            {
                if (turnTableData.id == 1)
                {
                    CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Level_CheckAutoClose, "Type", "普通转盘");
                    if (GameData.Instance.curAdTurnTableCD <= 0 && PlayerData.Instance.GameCount > 2)
                    {
                        RewardPanel.Instance.OnClose = () =>
                        {
                            GameData.Instance.curAdTurnTableCD = GameData.Instance.adTurnTableCD;
                        };
                        TurnTablePanel.Instance.SetShowTurnTabel(TurnTableType.ADTurnTable);
                    }
                    else
                    {
                        TurnTablePanel.Instance.OnCloseClick();
                    }

                }
                else if (turnTableData.id == 2)
                {
                    TurnTablePanel.Instance.OnCloseClick();
                    CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Level_CheckAutoClose, "Type", "广告转盘");
                }
                // Cleared so the expiry branch runs only once.
                autoClose = false;
                return;

            }
            else if (curIntTime != (int)curTime)
            {
                AudioManager.Instance.PlaySound(SoundName.CountDown);
                curIntTime = (int)curTime;
            }

        }

        if (curState == State.None) return;


        if (!isPointTweeing)
        {
            isPointTweeing = true;
            // The integer Range gives a swing of −20 to −24 degrees; the duration is 0.024 s per
            // degree, so −22 takes 0.528 s per step.
            float swingAngle = -UnityEngine.Random.Range(20, 25); 
            float swingDuration = Mathf.Abs(swingAngle * 0.024f);
            float swingDelay = UnityEngine.Random.Range(0.06f, 0.1f);
            if (factor < 0.4f)
            {
                // While the acceleration fraction is below 0.4, the swing shrinks in proportion to
                // it.
                swingAngle *= factor;
            }
            else if (curState == State.End)
            {
                // Scales the swing by the fraction of the path still left; for example, endAngle
                // −1800 and tmpAngle −1700 give (1800−1700)/1800 ≈ 0.056.
                float endFactor = (Mathf.Abs(endAngle) - Mathf.Abs(tmpAngle)) / Mathf.Abs(endAngle);
                swingAngle *= endFactor;
            }
            float backRatio = UnityEngine.Random.Range(0.2f, 0.5f);
            Sequence seq = DOTween.Sequence();
            seq.AppendInterval(swingDelay);
            seq.Append(pointerImgData.transform.DOLocalRotate(new Vector3(0, 0f, swingAngle), swingDuration).SetEase(Ease.OutBack));
            // The second step settles back to 20–50% of the swing angle.
            seq.Append(pointerImgData.transform.DOLocalRotate(new Vector3(0, 0f, swingAngle * backRatio), swingDuration).SetEase(Ease.OutBack));
            seq.OnComplete(() => { isPointTweeing = false; });

        }

        if (curState == State.End)
        {
            float speedFactor = 2f;
            // Lerping by deltaTime×2 each frame closes a fixed share of the remaining gap, giving
            // an exponential slow-down; the stop triggers within 1 degree.
            tmpAngle = Mathf.Lerp(tmpAngle, endAngle, Time.deltaTime * speedFactor);
            pointer.rotation = Quaternion.Euler(0, 0, tmpAngle);
            turnBG.transform.rotation = Quaternion.Euler(0, 0, tmpAngle);
            if (Mathf.Abs(tmpAngle - endAngle) <= 1)
            {
                AudioManager.Instance.PlaySound(SoundName.Flash);
                curState = State.None;

                
                pointerLight.DOFade(1, 0.32f);

                Sequence seqLight = DOTween.Sequence();
                seqLight.Append(lightCg.DOFade(1, 0.1f));
                seqLight.Append(lightCg.DOFade(0, 0.12f));
                seqLight.Append(lightCg.DOFade(1, 0.1f));
                seqLight.Append(lightCg.DOFade(0, 0.12f));
                seqLight.Append(lightCg.DOFade(1, 0.1f));

                pointerImgData.transform.DOLocalRotate(Vector3.zero, 0.15f).SetEase(Ease.OutBack);
                // Waits 0.48 s so the 0.32 s pointer-light fade finishes before the award is
                // granted.
                Invoke("GetAward", 0.32f + 0.16f);
            }

        }
        else
        {
            time += Time.deltaTime;
            // Covers both Start and Prepared. Speed is factor × maxSpeed degrees per second, with
            // factor clamped to 1; for example, accelerate 2 and time 1 give half speed.
            // Vector3.back turns the wheel clockwise.
            factor = time / turnTableData.accelerate;
            factor = factor > 1 ? 1 : factor;
            if (factor >= 1) curState = State.Prepared;
            pointer.Rotate(Vector3.back, factor * turnTableData.maxSpeed * Time.deltaTime);
            turnBG.transform.Rotate(Vector3.back, factor * turnTableData.maxSpeed * Time.deltaTime);
        }


        if (curState == State.Prepared && time > turnTableData.duration)
        {
            curState = State.End;
            // Converts the current z rotation to a negative angle so it lerps toward the negative
            // endAngle; for example, z 90 gives −270.
            tmpAngle = -1 * (360 - pointer.eulerAngles.z) % 360;
            
        }
    }

    void GetAward()
    {
         // The button stays disabled from the click until the award is granted.
         turnBtn.interactable = true;
        MonoSingletonBase<TurnTableMgr>.Instance.GetAward(award);
    }

    public void InitData(TurnTableData turnTableData)
    {
        curTime = countDownTime;
        curIntTime = countDownTime;
        autoClose = true;
        this.turnTableData = turnTableData;

        lightCg.alpha = 0;

        // Copies the awards for the current city so the Aircraft-to-DoubleScore swap below does
        // not change the configured data.
        List<TurnTableAward> list = new List<TurnTableAward>();
        List<TurnTableAward> aList = turnTableData.turnTableAwardCities[PlayerData.Instance.MaxCityIndex].turnTableAwards;
        for (int i = 0; i < aList.Count; i++)
        {
            list.Add(new TurnTableAward(aList[i]));
        }
        for (int i = 0; i < turnTableItems.Count; i++)
        {

            // Only the ordinary wheel outside the Ocean scene uses the modified copy; both
            // branches index awards by item, so each city needs at least as many awards as items.
            if (turnTableData.id == 1 && GameData.Instance.CurRunSceneType != SceneType.Ocean)
            {
                for (int j = 0; j < list.Count; j++)
                {
                    if (list[j].propType == PropType.Aircraft)
                    {
                        list[j].propType = PropType.DoubleScore;
                        list[j].desc = "双倍积分";
                    }
                }
                turnTableItems[i].InitData(list[i]);
            }
            else
            {
                turnTableItems[i].InitData(turnTableData.turnTableAwardCities[PlayerData.Instance.MaxCityIndex].turnTableAwards[i]);
            }
        }
        // From() makes the ship background start at world y −1000 and slide back to its placed
        // position.
        shipBG.transform.DOMoveY(-1000, 0.3f).From().SetEase(Ease.InOutSine);

    }
    /// <summary>
    /// Stops the countdown and locks the button; curState stays None until TurnTableMgr's callback
    /// supplies the award.
    /// </summary>
    public void OnTurnClick()
    {
        turnBtnTxt.text = "启动";
        autoClose = false;
        turnBtn.interactable = false;
        
        curState = State.None;
        
        if (turnTableData.id == 2)
        {
            CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AD_turntable_Click, "click", PlayerData.Instance.GetCityTotalLevel().ToString());
            // The ad wheel spins only after a successful rewarded video; a failed ad closes the
            // panel.
            MonoSingletonBase<AdManager>.Instance.ShowAD(ADType.RewardVideoAD, ADSpot.VideoTurnTable, (isSuccess) =>
            {
                if (isSuccess)
                {
                    MonoSingletonBase<TurnTableMgr>.Instance.OnStartTurn(turnTableData, (award, endAngle) =>
                    {
                        RewardPanel.Instance.OnClose = () =>
                        {
                            TurnTablePanel.Instance.OnCloseClick();
                        };
                        this.award = award;

                       
                        curState = State.Start;
                        time = 0;

                        pointerLight.DOFade(0, 0.25f);
                        lightCg.DOFade(0, 0.25f);


                        SetEndAngle(endAngle);
                    });
                }
                else
                {
                    TurnTablePanel.Instance.OnCloseClick();
                }
            }, false);
        
        }
        else
        {
            MonoSingletonBase<TurnTableMgr>.Instance.OnStartTurn(turnTableData, (award, endAngle) =>
            {
                this.award = award;

                curState = State.Start;
                time = 0;

                pointerLight.DOFade(0, 0.25f);

                SetEndAngle(endAngle);
            });
        }

    }

    void SetEndAngle(float endAngle)
    {
        // Negates the angle and adds endCircle full turns; for example, 90 with endCircle 5 gives
        // −90 − 1800 = −1890.
        this.endAngle = -endAngle - 360 * turnTableData.endCircle;

    }

    public void EnterTween()
    {
        for (int i = 0; i < turnTableItems.Count; i++)
        {
            // Staggers item entrances at 0.4 + 0.11·i seconds, so the fourth item (i = 3) starts
            // at 0.73 s.
            turnTableItems[i].EnterIconTween((i * 0.11f)+0.4f);
        }

    }
}
