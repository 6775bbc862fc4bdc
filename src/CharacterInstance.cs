/*
 * Holds one character model's identifiers, root transform and animation, movement and material
 * controllers as plain public fields.
 */
using UnityEngine;

public class CharacterInstance
{
    public int modelId;
    public string modelName;
    public string prefabName;
    public Transform modelTran;

    public AnimatorManager animManager;
    public PlayerTransformControl tranControl;
    public PlayerMaterialController materialControl;
}
