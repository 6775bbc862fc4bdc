/*
 * Image subclass whose material hook returns the base result unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomImage : Image
{
    public override Material GetModifiedMaterial(Material baseMaterial)
    {
        var mate = base.GetModifiedMaterial(baseMaterial);
        return mate;
    }
}
