/*
 * Scrolls a material's main texture every frame, in the editor as well. It sets tiling from scale
 * and moves the offset along direction at speed units per second.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UVAnimation : MonoBehaviour
{
   public Material material;
   public Vector2 scale=Vector2.one;
   public Vector2 direction;

   public float speed;


   public Vector4 uvOffset = new Vector4(1, 1, 0, 0);
   void Update()
   {
       if(material != null)
       {
            uvOffset.x = scale.x;
            uvOffset.y = scale.y;

           // The offset accumulates without wrapping.
           uvOffset.z += direction.x * speed * Time.deltaTime;
           uvOffset.w += direction.y * speed * Time.deltaTime;
           material.SetVector("_MainTex_ST", uvOffset);
       }
   }
}
