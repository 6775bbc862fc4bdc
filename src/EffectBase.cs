/*
 * Base effect component whose Init and Show subclasses override; effectTime defaults to 2.
 */
using UnityEngine;


public class EffectBase : MonoBehaviour {

    public float effectTime = 2f;

    public virtual void Init() { }

    public virtual void Show() { }
}
