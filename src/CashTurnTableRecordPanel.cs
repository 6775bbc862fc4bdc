/*
 * Lists the player's reward records, one row per record, padded with empty rows to at least six.
 * Show builds the rows and keeps them in cashTurns. Hide destroys them and clears the list, so
 * each Show starts from an empty container.
 */
using DG.Tweening;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CashTurnTableRecordPanel : BasePanel
{
    public List<CashTurnTableRecordItem> cashTurns;
    public Transform itemContainer;
    public override void Init()
    {
        base.Init();
    }
    public override void Hide()
    {
        base.Hide();
        for(int go=0;go< cashTurns.Count;go++)
        {
            Destroy(cashTurns[go].gameObject);
        }
        // Clearing after destroying keeps cashTurns from holding rows that no longer exist when
        // Show adds new ones.
        cashTurns.Clear();
    }
    public override void Show()
    {
        base.Show();
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.UI_TurntableRecord);
        //初始化列表
        List<RewardRecord> list = SingletonBase<PlayerCashTurnTableData>.Instance.GetRewardRecords();
        for (int go = 0; go < list.Count; go++)
        {
            GameObject bg = ResourcesManager.Instance.LoadUIItem("CashTurnTableRecordItem");
            bg.transform.SetParent(itemContainer);
            // Scale is reset after reparenting so each row has unit scale inside the container.
            bg.transform.localScale = Vector2.one;
            var item = bg.GetComponent<CashTurnTableRecordItem>();
            item.InitData(list[go]);
            cashTurns.Add(item);
        }
        //不够六个补齐
        if (list.Count < 6)
        {
            // E.g. 2 records get 4 empty rows, and 6 or more records get none.
            for (int go = 0; go < 6 - list.Count; go++)
            {
                GameObject bg = ResourcesManager.Instance.LoadUIItem("CashTurnTableRecordItem");
                bg.transform.SetParent(itemContainer);
                bg.transform.localScale = Vector2.one;
                var item = bg.GetComponent<CashTurnTableRecordItem>();
                item.SetEmpty();
                cashTurns.Add(item);
            }
        }
    }
    public override void OnCloseClick()
    {
        base.OnCloseClick();
    }
}
