/*
 * An empty edit-mode component whose only member is a default constructor.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

[ExecuteInEditMode]
public class AddPoolItem : MonoBehaviour
{
    public AddPoolItem()
    {
    }
}
