/*
 * White-screen prop whose InitData and GetItem only call the PropBase versions.
 */
using UnityEngine;

/// <summary>
/// 白屏
/// </summary>
public class WhiteScreenProp : PropBase
{
    public override void InitData(int id)
    {
        base.InitData(id);
    }

    public override void GetItem()
    {
        base.GetItem();
       
    }
}
