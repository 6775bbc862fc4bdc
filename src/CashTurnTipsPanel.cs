/*
 * Turntable introduction panel that logs an analytics event each time it is shown.
 */
using UnityEngine;

public class CashTurnTipsPanel : BasePanel
{
    public override void Show()
    {
        base.Show();
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.UI_TurntableIntroduce, new string[0]);
    }
}
