/*
 * When picked up, shows or hides the background camera's particle effect according to isShowPS.
 */
using UnityEngine;
using PathologicalGames;

public class BgPsProp : PropBase {
    public bool isShowPS = true;

    public override void GetItem()
    {
        if (isShowPS)
        {
            BgCamera.Instance.ShowBgPS();
        }
        else {
            BgCamera.Instance.HideBgPS();
        }
    }
}
