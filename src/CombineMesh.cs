/*
 * At Start, when isCombine is set, merges the meshes of every MeshFilter under this object into
 * one mesh per material name. Each source mesh is recorded with its world matrix and grouped by
 * its single material; the source objects are then destroyed, with their children first moved up a
 * level. A new "Combine" child then gets one object per material, holding the merged mesh and a
 * renderer with shadows, probes and motion vectors turned off.
 */
using System.Collections.Generic;
using UnityEngine;

//高效合并MeshFilter
public class CombineMesh : MonoBehaviour
{
    public bool isCombine = true;

    // Start is called before the first frame update
    void Start()
    {
        if (!isCombine)
        {
            return;
        }
            
        MeshFilter[] mFArray = gameObject.GetComponentsInChildren<MeshFilter>();
        var matDic = new Dictionary<string, Material>();
        var cbiDic = new Dictionary<string, List<CombineInstance>>();
        for (int i = 0; i < mFArray.Length; i++)
        {
            var cbi = new CombineInstance();
            cbi.mesh = mFArray[i].mesh;
            // Vertices are baked in world space, so every source keeps its on-screen position in
            // the merged mesh.
            cbi.transform = mFArray[i].transform.localToWorldMatrix;
            var mr = mFArray[i].GetComponent<MeshRenderer>();
            var mat = mr.sharedMaterial;
            // Renderers with several materials are skipped and keep their own object.
            if (mr.sharedMaterials.Length > 1)
            {
                continue;
            }
            if (mat == null)
            {
                Debug.Log("loss mat " + mFArray[i].gameObject.name);
                continue;
            }

            // Groups are keyed by material name, so the first Material seen under a name is the
            // one applied to the whole group.
            if (matDic.ContainsKey(mat.name) == false)
                matDic.Add(mat.name, mat);
            if (cbiDic.ContainsKey(mat.name))
            {
                cbiDic[mat.name].Add(cbi);
            }
            else
            {
                var cbiTemp = new List<CombineInstance>();
                cbiTemp.Add(cbi);
                cbiDic[mat.name] = cbiTemp;
            }

            //合并后销毁garbage
            if (mFArray[i].gameObject == gameObject)
            {
                // On the root only the components go, because destroying the root would also
                // remove this script and the result.
                Destroy(mr);
                Destroy(mFArray[i]);
                continue;
            }
            var go = mFArray[i].transform;
            // Children are moved to the grandparent first so Destroy does not take them along.
            while (go.childCount > 0)
            {
                go.GetChild(0).SetParent(go.parent);
            }
            Destroy(mFArray[i].gameObject);
             
        }

       
        GameObject parent = new GameObject("Combine");
        parent.transform.parent = transform;
        foreach (KeyValuePair<string, Material> kv in matDic)
        {
            GameObject go = new GameObject(kv.Key);
            go.transform.parent = parent.transform;
            var mf= go.AddComponent<MeshFilter>();
            mf.mesh = new Mesh();
            // Sub-meshes are merged, so each group is drawn as one sub-mesh with one material.
            mf.mesh.CombineMeshes(cbiDic[kv.Key].ToArray(), true, true);
            var mr= go.AddComponent<MeshRenderer>();
            mr.sharedMaterial = kv.Value;
            mr.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            mr.receiveShadows = false;
            mr.motionVectorGenerationMode = MotionVectorGenerationMode.ForceNoMotion;
            mr.lightProbeUsage = UnityEngine.Rendering.LightProbeUsage.Off;
            mr.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
        }
    }

}
