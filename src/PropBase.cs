/*
 * Extends ItemBase so that each InitData shows the particle object only outside low quality and
 * restarts an endless bobbing tween on the float transform.
 */
using DG.Tweening;
using UnityEngine;

public class PropBase : ItemBase
{
    public GameObject particleGO;
    public Transform floatTran;

    public override void InitData(int id)
    {
        base.InitData(id);
        if (particleGO != null)
        {
            if (SingletonBase<QualitySetting>.Instance.IsLowQuality)
            {
                particleGO.SetActive(false);
            }
            else
            {
                particleGO.SetActive(true);
            }

        }

        if (floatTran != null)
        {
            // Killing old tweens first keeps repeated InitData calls from stacking loops on the
            // same transform.
            floatTran.DOKill();
            floatTran.localPosition = new Vector3(0, -0.15f, 0);
            // Bobs between -0.15 and 0.15 every half second.
            floatTran.DOLocalMoveY(0.15f, 0.5f).SetLoops(int.MaxValue, LoopType.Yoyo);
        }
    }

    public override void GetItem()
    {
    }
}
