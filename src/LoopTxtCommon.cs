/*
 * Scrolls a congratulation banner leftward in an endless DOTween sequence, naming a random
 * nickname and a prize drawn from the current cash reward list. It follows the same enable-time
 * setup as LoopTxt but tweens under its own id.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using System.Collections.Generic;
using DG.Tweening;
public class LoopTxtCommon : MonoBehaviour {
	public Text pmdText;
    [SerializeField] Queue<string> pmdQueue;
    bool isEnd = false;
    Vector2 oriPos;

    public Action<TMPro.TextMeshProUGUI> StartMove;
    List<string> txtContent;
    UITweenData tweenData;
    private void Awake()
	{
        tweenData = new UITweenData(transform);
        oriPos = pmdText.rectTransform.localPosition;
        Init();
	}
	public void Init()
	{
        if (pmdQueue == null)
            pmdQueue = new Queue<string>();
    }

    public void InitData(List<string> txtContent)
    {
        this.txtContent = txtContent;
       
    }

    private void OnEnable()
    {
        // The separate id lets this banner restart without killing a LoopTxt sequence running at
        // the same time.
        DOTween.Kill("LoopTxtCommon");
        string randomName= SingletonBase<AINameData>.Instance.GetRandomNickName();
        // The list is fetched once per enable and the looping callback keeps drawing from it; it
        // must be non-empty, since Range(0, 0) returns 0 and indexing an empty list throws.
        var awards = CashTurnTableSetting.Instance.GetCurLoopCashRewardList();
        pmdText.text = $"恭喜用户{randomName}免费获得了<color=#60FDE2>【{awards[UnityEngine.Random.Range(0,awards.Count)].name}】</color>";

        float startX = tweenData.GetOriPos().x + pmdText.preferredWidth;
        float endX = tweenData.GetOriPos().x - pmdText.preferredWidth;
        tweenData.transform.localPosition = new Vector2(startX, tweenData.transform.localPosition.y);

        Sequence seq = DOTween.Sequence();
        // Runs at the start of every pass, so each 9-second scroll gets a new name and prize while
        // keeping the first text's bounds.
        seq.AppendCallback(delegate { pmdText.text = $"恭喜用户{SingletonBase<AINameData>.Instance.GetRandomNickName()}免费获得了<color=#60FDE2>【{awards[UnityEngine.Random.Range(0, awards.Count)].name}】</color>"; });
        seq.Append(tweenData.transform.DOLocalMoveX(endX, 9f, false).SetEase(Ease.Linear));
        seq.SetId("LoopTxtCommon").SetLoops(int.MaxValue);
    }
}
