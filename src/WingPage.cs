/*
 * Wing page type; Init adds nothing beyond BasePage's own initialization.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WingPage : BasePage
{
    public override void Init()
    {
        base.Init();
    }
}
