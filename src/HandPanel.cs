/*
 * Drives a looping tutorial hand. Show moves the hand under the target chosen by the show type,
 * and sets its start point, end point and rotation. It then loops a yoyo move between the two
 * points. Hide deactivates the hand and moves it back under this panel. GetHandState tells other
 * code whether the hand is visible, which BottomPage uses to keep the city dot hidden.
 */
using DG.Tweening;
using UnityEngine;

public class HandPanel : MonoSingletonBase<HandPanel> {

    public Transform handTran;
    /// <summary>
    /// These hold the last Show's values and persist between calls.
    /// </summary>
    private Vector3 startPos;
    private Vector3 endPos;
    private Vector3 handAngle;

    public override void Init() {
        handTran.gameObject.SetActive(false);
    }

    public bool GetHandState() {
        return handTran.gameObject.activeInHierarchy;
    }

    public void Show(HandShowType showType) {
        handTran.localScale = Vector3.one;
        handTran.gameObject.SetActive(true);
        switch (showType) {
            case HandShowType.MainPageLeft:
                handTran.SetParent(MainPage.Instance.btnLeft.transform);
                startPos = new Vector3(50, -60, 0);
                // End points are offsets from the start, e.g. (50, -60) plus (70, -70) ends at
                // (120, -130).
                endPos = startPos + new Vector3(70, -70, 0);
                handAngle = Vector3.zero;
                break;
            case HandShowType.MainPageRight:
                handTran.SetParent(MainPage.Instance.btnRight.transform);
                startPos = new Vector3(50, -60, 0);
                endPos = startPos + new Vector3(70, -70, 0);
                handAngle = Vector3.zero;
                break;
            case HandShowType.MainPageStart:
                handTran.SetParent(MainPage.Instance.btnStart.transform);
                startPos = new Vector3(60, -60, 0);
                endPos = startPos + new Vector3(80, -80, 0);
                handAngle = Vector3.zero;
                break;
            case HandShowType.MainPageTask:
                handTran.SetParent(MainPage.Instance.btnTask.transform);
                startPos = new Vector3(0, -80, 0);
                endPos = startPos + new Vector3(-30, -80, 0);
                handAngle = new Vector3(0, 0, -30);
                break;
            case HandShowType.MainPageTreasure:
                GameObject treasureGo = TreasureBox.Instance.GetTreasureBox();
                // With no treasure box, the hand is hidden and stays under its previous parent,
                // and no animation starts.
                if (treasureGo == null) {
                    handTran.gameObject.SetActive(false);
                    return;
                }
                handTran.SetParent(treasureGo.transform);
                startPos = new Vector3(60, -70, 0);
                endPos = startPos + new Vector3(80, -80, 0);
                handAngle = Vector3.zero;
                break;
            case HandShowType.CityPageUpgrade:

                GameObject targetGo = CityPage.Instance.GetUpgradeBtn();
                if (targetGo == null) {
                    handTran.gameObject.SetActive(false);
                    return;
                }
                handTran.SetParent(targetGo.transform);
                startPos = new Vector3(60, -70, 0);
                endPos = startPos + new Vector3(80, -80, 0);
                handAngle = Vector3.zero;
                break;
            case HandShowType.EquipPagePlaneCombie:
            case HandShowType.EquipPageWingCombie:
            case HandShowType.EquipPagePlaneUpgrade:
            case HandShowType.EquipPageWingUpgrade:
                // The four equip cases share one path. For example, EquipPageWingUpgrade gives
                // isCombie false and isPlane false, so the Wing tab opens before its upgrade
                // button is looked up.
                bool isCombie = showType == HandShowType.EquipPagePlaneCombie || showType == HandShowType.EquipPageWingCombie;
                bool isPlane = showType == HandShowType.EquipPagePlaneCombie || showType == HandShowType.EquipPagePlaneUpgrade;
                EquipPageType type = isPlane ? EquipPageType.Plane : EquipPageType.Wing;
                EquipPage.Instance.ShowPage(type);
                GameObject targetEquipGo = EquipPage.Instance.GetHandBtn(isCombie, type);
                if (targetEquipGo == null) {
                    handTran.gameObject.SetActive(false);
                    return;
                }
                handTran.SetParent(targetEquipGo.transform);
                startPos = new Vector3(80, -100, 0);
                endPos = startPos + new Vector3(80, -80, 0);
                handAngle = Vector3.zero;
                break;
            case HandShowType.RolePageUpgrade:
                handTran.SetParent(RolePage.Instance.btnUpgrade.transform);
                startPos = new Vector3(-30, 80, 0);
                endPos = startPos + new Vector3(-30, 80, 0);
                // The 190 degree turn points the hand upward at the button from below.
                handAngle = new Vector3(0, 0, 190);
                break;
            case HandShowType.ADReward2Panel:
                handTran.SetParent(ADReward2Panel.Instance.transform);
                startPos = new Vector3(420, -20, 0);
                endPos = startPos + new Vector3(-80, 0, 0);
                handAngle = new Vector3(0, 0, 60);
                break;
            case HandShowType.ADReward3Panel:
                handTran.SetParent(ADReward3Panel.Instance.reward3Btn.transform);
                startPos = new Vector3(70, -150, 0);
                endPos = startPos + new Vector3(-40, 80, 0);
                handAngle = new Vector3(0, 0, 0);
                break;
            case HandShowType.MainLinePageGetBtn:
                handTran.SetParent(MainLinePage.Instance.btnGet.transform);
                startPos = new Vector3(70, -150, 0);
                endPos = startPos + new Vector3(-30, 80, 0);
                handAngle = new Vector3(0, 0, 0);
                break;
            case HandShowType.MainLinePageGoBtn:
                handTran.SetParent(MainLinePage.Instance.btnGo.transform);
                startPos = new Vector3(70, -150, 0);
                endPos = startPos + new Vector3(-30, 80, 0);
                handAngle = new Vector3(0, 0, 0);
                break;
            // An unknown show type keeps the current parent and reuses the previous positions and
            // angle.
            default:
                break;
        }
        // Kills the previous loop on the hand so repeated Show calls don't stack tweens.
        DOTween.Kill(handTran);
        // Local position and angle are set after reparenting, so they are measured in the new
        // target's space.
        handTran.localPosition = startPos;
        handTran.localEulerAngles = handAngle;
        // Moves 0.7 s each way, with int.MaxValue loops so it runs until killed.
        handTran.DOLocalMove(endPos, 0.7f).SetLoops(int.MaxValue, LoopType.Yoyo);
        // CheckHand in BottomPage keeps this dot off while the hand stays visible.
        BottomPage.Instance.cityRedDot.SetActive(false);
    }
    public void Hide() {
        handTran.gameObject.SetActive(false);
        // Parents the hand back under this panel, so it no longer follows the last target.
        handTran.SetParent(transform);
    }
}
