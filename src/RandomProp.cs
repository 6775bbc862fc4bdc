/*
 * Unless the fly-time end flag is set, a drop transform is requested at this prop's position on
 * InitData and handed back on Recycle.
 */
using UnityEngine;

public class RandomProp : PropBase
{
    Transform dropTran;
    public RandomProp()
    {
    }
    public override void InitData(int id)
    {
        base.InitData(id);
        if(!CreateSectionManager.Instance.isEndFlyTime)
            dropTran = SingletonBase<DropItemManager>.Instance.DropProp(transform.position);
    }

    public override void GetItem()
    {

    }

    public override void Recycle()
    {
        base.Recycle();
        if(dropTran !=null)
        {
            SingletonBase<DropItemManager>.Instance.Recycle(dropTran);
            // Clearing it stops a second Recycle from returning the same transform twice.
            dropTran = null;
        }
    }
}
