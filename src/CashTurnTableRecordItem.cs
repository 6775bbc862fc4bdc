/*
 * Fills one row of the turntable record list with a record's date, its reward name from the
 * current loop's settings and its count. SetEmpty hides all three texts for filler rows.
 */
using TMPro;
using UnityEngine;

public class CashTurnTableRecordItem : MonoBehaviour
{
    public TextMeshProUGUI timeTxt;
    public TextMeshProUGUI nameTxt;
    public TextMeshProUGUI countTxt;

    public void InitData(RewardRecord rewardRecord)
    {
        countTxt.text = rewardRecord.count.ToString();
        // Only the date part of the record's time is shown.
        timeTxt.text = string.Format("{0:yyyy-MM-dd}", rewardRecord.time);
        CashReward cashReward = CashTurnTableSetting.Instance.GetCurLoopCashReward(rewardRecord.propType);
        nameTxt.text = cashReward.name;
    }

    public void SetEmpty()
    {
        timeTxt.gameObject.SetActive(false);
        nameTxt.gameObject.SetActive(false);
        countTxt.gameObject.SetActive(false);
    }
}
