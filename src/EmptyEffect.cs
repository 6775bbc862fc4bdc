/*
 * Effect whose Init and Show only call the empty base methods.
 */
using UnityEngine;


public class EmptyEffect : EffectBase {
    public override void Init() {
        base.Init();
    }

    public override void Show() {
        base.Show();
    }
}
