/*
 * Prop whose GetItem does nothing and fully replaces the base behaviour.
 */
using UnityEngine;

public class SceneCurveProp : PropBase
{
    public override void GetItem()
    {
    }
}
