/*
 * Spins a reward wheel. A click asks the turntable manager for the award and stop angle; Update
 * then speeds up the pointer and background together, holds full speed until the configured
 * duration and eases them onto the stop angle. During the spin a pointer image wobbles in
 * repeating tweens whose size follows the spin phase. On arrival the light group flashes, and
 * after a delay the award goes to the manager and the panel refreshes.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using TMPro;
using UnityEngine;

public class CashTurnTable : MonoBehaviour
{

    /// <summary>
    /// None is idle, Start speeds up, Prepared spins at full speed and End eases to the stop angle;
    /// Update makes every change after OnTurnClick.
    /// </summary>
    public enum State
    {
        None,
        Start,
        Prepared,
        End
    }

    public Transform pointer;
    public Image pointerLight;
    public GameObject shipBG;
    public GameObject turnBG;
    public Image pointerImg;
    private UITweenData pointerImgData;
    /// <summary>
    /// Guards the wobble so a new tween starts only after the previous one completes.
    /// </summary>
    private bool isPointTweeing = false;
    public CanvasGroup lightCg;

    public Button turnBtn;
    public TextMeshProUGUI turnBtnTxt;
    public List<TurnTableItem> turnTableItems;

    private TurnTableData turnTableData;

    private CashRewardLottery award;

    private State curState = State.None;
    private float endAngle;
    private float time;
    /// <summary>
    /// Current wheel angle in degrees while easing in End; negative means clockwise.
    /// </summary>
    private float tmpAngle;
    /// <summary>
    /// How far the speed-up has come: time over accelerate, clamped to 1.
    /// </summary>
    private float factor;

    private Sequence seqPointer;

    private void Awake()
    {
        pointerImgData = new UITweenData(pointerImg.transform);
        turnTableData = TurnTableSetting.Instance.GetTurnTableData(1);
        lightCg.alpha = 0;
    }

    private void Update()
    {
        if (curState == State.None)
            return;

        if (!isPointTweeing)
        {
            isPointTweeing = true;
            // Random.Range on ints excludes the maximum, so the swing is -20 to -24 degrees. Each
            // leg's duration grows with it: a 22-degree swing gives about 0.53 s.
            float angle = -UnityEngine.Random.Range(20, 25);
            float dur = Mathf.Abs(angle * 0.024f);
            float randTime = UnityEngine.Random.Range(0.06f, 0.1f);
            // Early in the speed-up the swing shrinks with factor; while ending it shrinks with
            // the share of angle still to go, e.g. endAngle -1170 and tmpAngle -585 halve it.
            if (factor < 0.4f)
                angle *= factor;
            else if (curState == State.End)
            {
                float endFactor = (Mathf.Abs(endAngle) - Mathf.Abs(tmpAngle)) / Mathf.Abs(endAngle);
                angle *= endFactor;
            }
            float randFactor = UnityEngine.Random.Range(0.2f, 0.5f);
            Sequence seq = DOTween.Sequence();
            seq.AppendInterval(randTime);
            seq.Append(pointerImgData.transform.DOLocalRotate(new Vector3(0, 0, angle), dur).SetEase(Ease.OutBack));
            seq.Append(pointerImgData.transform.DOLocalRotate(new Vector3(0, 0, angle * randFactor), dur).SetEase(Ease.OutBack));
            seq.OnComplete(()=> {
                isPointTweeing = false;
            });
        }

        if (curState == State.End)
        {
            float turnSpeed = 2;
            // Each frame the lerp closes a fixed share of the remaining gap, so the wheel slows
            // smoothly; the 1-degree check is what ends the spin.
            tmpAngle = Mathf.Lerp(tmpAngle, endAngle, Time.deltaTime * turnSpeed);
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
                seqLight.Append(lightCg.DOFade(0, 0.12f));

                pointerImgData.transform.DOLocalRotate(Vector3.zero, 0.15f).SetEase(Ease.OutBack);

                // Called by name, so renaming GetAward breaks this call.
                Invoke("GetAward", 0.48f);
            }
        }
        else
        {
            time += Time.deltaTime;
            // Speed rises linearly: with accelerate 2, half a second in gives factor 0.25, or a
            // quarter of maxSpeed degrees per second.
            factor = time / turnTableData.accelerate;
            factor = factor > 1 ? 1 : factor;
            if (factor >= 1)
            {
                curState = State.Prepared;
            }
            pointer.Rotate(Vector3.back, factor * turnTableData.maxSpeed * Time.deltaTime);
            turnBG.transform.Rotate(Vector3.back, factor * turnTableData.maxSpeed * Time.deltaTime);
        }

        if (curState == State.Prepared && time > turnTableData.duration)
        {
            curState = State.End;
            // Turns the current rotation into a value in (-360, 0], e.g. eulerAngles.z 90 gives
            // -270, so the lerp toward the negative endAngle keeps turning the same way.
            tmpAngle = -1 * (360 - pointer.eulerAngles.z) % 360;
        }
    }

    private void GetAward()
    {
        // Turns input and the button back on after OnTurnClick disabled them.
        UIManager.Instance.SetGraphicRaycasterState(true);
        turnBtn.interactable = true;
        MonoSingletonBase<CashTurnTableMgr>.Instance.GetAward(award);
        CashTurnTablePanel.Instance.Refresh();
    }

    public void InitData(TurnTableData turnTableData)
    {
        this.turnTableData = turnTableData;
        lightCg.alpha = 0;
    }

    public void OnTurnClick()
    {
        SingletonBase<PlayerCashTurnTableData>.Instance.UselotteryCount += 1;

        turnBtn.interactable = false;
        // The state stays None until the manager answers, so Update does nothing in between.
        curState = State.None;
        lightCg.alpha = 0;
        MonoSingletonBase<CashTurnTableMgr>.Instance.OnStartTurn(new System.Action<CashRewardLottery, float>((award, endAngle) => 
        {
            this.award = award;
            curState = State.Start;
            time = 0;

            pointerLight.DOFade(0, 0.25f);
            SetEndAngle(endAngle);
        }));
    }

    /// <summary>
    /// Stores the negated angle minus endCircle extra full turns as the stop target, e.g. 90 with
    /// endCircle 3 gives -1170.
    /// </summary>
    private void SetEndAngle(float endAngle)
    {
        this.endAngle = Mathf.Abs(endAngle);
        this.endAngle = endAngle % 360;
        this.endAngle = -endAngle - 360 * turnTableData.endCircle;
    }

    public void EnterTween()
    {
        // Staggers item entrances 0.11 s apart, starting at 0.4 s, so the fourth item starts at
        // 0.73 s.
        for (int i = 0; i < turnTableItems.Count; i++)
        {
            turnTableItems[i].EnterIconTween(i * 0.11f + 0.4f);
        }
    }
}
