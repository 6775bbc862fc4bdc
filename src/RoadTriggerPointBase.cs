/*
 * Empty virtual hooks that subclasses override to react to colliders entering or exiting a
 * trigger.
 */
using UnityEngine;

public class RoadTriggerPointBase : MonoBehaviour
{
    public virtual void TriggerPointEnter(Collider col)
    {

    }

    public virtual void TriggerPointExit(Collider col)
    {

    }
}
