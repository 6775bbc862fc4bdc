/*
 * Shows the turntable panel with a bounce entrance and holds a callback that runs once when the
 * panel closes. The lucky-reward panel passes its own callback here through InitData before
 * showing this panel.
 */
using System;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine;

public class CashTurnTablePanel : BasePanel
{
    public static CashTurnTablePanel Instance;

    public GameObject top;
    public GameObject bg;
    public GameObject btnHud;
    private UITweenData btnHudData;
    private UITweenData bgData;
    private UITweenData topData;

    private CashTurnTable cashTurnTable;

    private Action callBack;

    private void Awake()
    {
        Instance = this;

        bgData = new UITweenData(bg.transform);
        btnHudData = new UITweenData(btnHud.transform);
        topData = new UITweenData(top.transform);

        // true includes inactive children, so the wheel is found even while it is disabled.
        cashTurnTable = GetComponentInChildren<CashTurnTable>(true);
    }

    public override void Show()
    {
        base.Show();

        cashTurnTable.EnterTween();

        // Staggered entrance: from 0.05 s the background bounces through chained OnComplete scales
        // that end at its original scale, the button bar pops at 0.15 s and the top bar at 0.25 s.
        float delay = 0.05f;
        bgData.transform.localScale = new Vector2(1.1f, 0.65f);
        float targetX = bgData.GetOriScale().x * 0.9f;
        float targetY = bgData.GetOriScale().y * 1.15f;
        bgData.transform.DOScale(new Vector2(targetX, targetY), 0.165f).OnComplete(()=> {
            float targetX2 = bgData.GetOriScale().x * 1.06f;
            float targetY2 = bgData.GetOriScale().y * 0.94f;
            bgData.transform.DOScale(new Vector2(targetX2, targetY2), 0.17f).SetEase(Ease.OutCubic).OnComplete(()=> {
                float targetX3 = bgData.GetOriScale().x * 0.96f;
                float targetY3 = bgData.GetOriScale().y * 1.08f;
                bgData.transform.DOScale(new Vector2(targetX3, targetY3), 0.165f).OnComplete(()=> {
                    bgData.transform.DOScale(bgData.GetOriScale(), 0.17f).SetEase(Ease.OutCubic);
                });
            });
        }).SetDelay(delay);
        delay += 0.1f;

        btnHudData.transform.localScale = Vector2.zero;
        btnHudData.transform.DOScale(btnHudData.GetOriScale(), 0.32f).SetEase(Ease.OutBack).SetDelay(delay);
        delay += 0.1f;

        topData.transform.localScale = Vector2.zero;
        topData.transform.DOScale(topData.GetOriScale(), 0.22f).SetEase(Ease.OutBack).SetDelay(delay);

        Refresh();
    }

    /// <summary>
    /// This overload also replaces the wheel's table data; the other keeps whatever data the wheel
    /// already has.
    /// </summary>
    public void InitData(TurnTableData turnTableData, Action callBack)
    {
        cashTurnTable.InitData(turnTableData);
        this.callBack = callBack;
    }

    public void InitData(Action callBack)
    {
        this.callBack = callBack;
    }

    public override void OnClosing()
    {
        // Cleared after running so the callback runs only once.
        if (callBack != null)
        {
            callBack.Invoke();
            callBack = null;
        }
    }
}
