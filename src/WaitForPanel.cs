/*
 * Shows or hides a waiting overlay by turning its own GameObject on or off; it starts hidden
 * because Init calls Hide.
 */
using UnityEngine;
using UnityEngine.UI;
public class WaitForPanel : MonoSingletonBase<WaitForPanel>
{
    public GameObject goHintText;
    public override void Init()
    {
        Hide();
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
