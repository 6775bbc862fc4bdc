/*
 * Exposes eight public material fields for assignment in the Unity Inspector; the class itself has
 * no methods that read them.
 */
using UnityEngine;

public class PlayerMaterialController : MonoBehaviour
{
    //角色材质挂件
    public Material bodyMaterial;
    public Material bodyCurveMaterial;
    public Material pifengMaterial;
    public Material pifengCurveMaterial;
    public Material pifengRimMaterial;
    public Material hujiaMaterial;
    public Material hujiaCurveMaterial;
    public Material rimMaterial;

}
