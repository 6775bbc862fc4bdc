/*
 * Scrolls a one-line congratulation banner leftward in an endless DOTween sequence, each pass
 * showing a random nickname and one of three prize texts. Awake builds the tween helper, then
 * every OnEnable restarts the sequence under the id "loopTxt".
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using System.Collections.Generic;
using DG.Tweening;
public class LoopTxt : MonoBehaviour {
	public Text pmdText;
	[SerializeField] Queue<string> pmdQueue;
    bool isEnd = false;
    Vector2 oriPos;
    public Action<TMPro.TextMeshProUGUI> StartMove;
    UITweenData tweenData;
    private void Awake()
	{
        tweenData = new UITweenData(transform);
        oriPos = pmdText.rectTransform.localPosition;
        Init();
	}
	public void Init()
	{
		if(pmdQueue == null)
			pmdQueue = new Queue<string>();
    }

    private void OnEnable()
    {
        // Killing by id first keeps a re-enable from stacking a second sequence on the old one.
        DOTween.Kill("loopTxt");
        string randomName = SingletonBase<AINameData>.Instance.GetRandomNickName();
        pmdText.text = $"恭喜用户{randomName}免费获得了<color=#60FDE2>【奥特闪卡】</color> 一套";

        // Bounds use the first text's width, e.g. origin x 0 and width 300 give a 600-unit trip
        // from 300 to -300 in 9 s; later texts reuse these bounds.
        float startX = tweenData.GetOriPos().x + pmdText.preferredWidth;
        float endX = tweenData.GetOriPos().x - pmdText.preferredWidth;
        tweenData.transform.localPosition = new Vector2(startX, tweenData.transform.localPosition.y);

        Sequence seq = DOTween.Sequence();
        seq.AppendCallback(delegate 
        {
            // The int overload excludes 10, so 1–3 (3 in 9) picks the cyan prize, 4–7 (4 in 9) the
            // yellow one and 8–9 (2 in 9) the pink one.
            int ran = UnityEngine.Random.Range(1, 10);
            if (ran < 4)
                pmdText.text = $"恭喜用户{SingletonBase<AINameData>.Instance.GetRandomNickName()}免费获得了<color=#60FDE2>【奥特闪卡】</color> 一套";
            else if (ran < 8)
                pmdText.text = $"恭喜用户{SingletonBase<AINameData>.Instance.GetRandomNickName()}免费获得了<color=#F8FFA5>【奥特金卡】</color> 一套";
            else
                pmdText.text = $"恭喜用户{SingletonBase<AINameData>.Instance.GetRandomNickName()}免费获得了<color=#EF7AFF>【怪兽玩具】</color> ";
        });
        seq.Append(tweenData.transform.DOLocalMoveX(endX, 9f, false).SetEase(Ease.Linear));
        seq.SetId("loopTxt").SetLoops(int.MaxValue);
    }

    public void AddMessage()
	{
    }

    private void OnDisable()
    {
    }
}
