/*
 * Trigger volume holding a reference to a TurnDoorProp; its enter handler checks for the Player
 * tag.
 */
using UnityEngine;

public class TurnDoorLeftTrigger : MonoBehaviour
{
    public TurnDoorProp turnDoorPropScr;
    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Player"))
        {
           
        }
    }
}
