/*
 * Shows a full-screen loading view with a progress slider and one randomly chosen tip each time it
 * is shown. Init shows it immediately, callers fill the slider through SetProgress, and Hide
 * closes it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LoadingPanel : MonoSingletonBase<LoadingPanel>
{
    public Slider slider;
    public TextMeshProUGUI tipsTxt;

    List<string> tips = new List<string>() { "通关宝箱奖励空间可获得装备宝箱", "成长有一系列有趣的挑战任务，完成可获得丰富的奖励", "每拯救一个城市都可获得新的奥特超人！" };

    public override void Init()
    {
        Show();
    }

    public void Show()
    {
        gameObject.SetActive(true);
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.UI_Loading);
        // Integer Random.Range excludes its upper bound, so the index stays within 0 to Count - 1.
        tipsTxt.text = tips[UnityEngine.Random.Range(0, tips.Count)];
    }
    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void SetProgress(float value)
    {
        slider.value = value;
    }

}
