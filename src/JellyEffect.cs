/*
 * Makes a mesh wobble like jelly. Show offsets every vertex and LateUpdate springs them back
 * toward the original mesh. Init must run before Show because it caches the bounds, the MeshFilter
 * and the shared mesh. On the first Show, a copy of the mesh replaces the shared mesh and one
 * pooled VertexRubber per vertex is taken from MeshManager. When the countdown is over and all
 * vertices rest, Recycle restores the original mesh and returns the pooled objects.
 */
using System.Collections.Generic;
using UnityEngine;

//用在物体往地面落之类的效果
[ExecuteInEditMode]
public class JellyEffect : EffectBase {

    [Header("果冻方向")]
    public Vector3 diretion = new Vector3(-2, 1, 2);
    private float effectCT;
    private int verticesCount;
    private Mesh WorkingMesh;
    private Mesh OriginalMesh;
    private MeshFilter meshFilter;
    private Vector3[] V3_WorkingMesh;
    private Vector3 meshBoundsMax;
    private Vector3 meshBoundsSize;
    private bool sleeping = true;
    private Vector3 last_world_position;
    private Quaternion last_world_rotation;
    List<VertexRubber> vr = new List<VertexRubber>();

    public override void Init() {
        Bounds gBounds = GetComponent<MeshRenderer>().bounds;
        meshBoundsMax = gBounds.max;
        meshBoundsSize = gBounds.size;
        meshFilter = GetComponent<MeshFilter>();
        OriginalMesh = meshFilter.sharedMesh;
        verticesCount = OriginalMesh.vertexCount;
    }

    public override void Show() {
        diretion = transform.InverseTransformDirection(diretion);
        if (WorkingMesh == null) {
            WorkingMesh = Instantiate(OriginalMesh);
            meshFilter.sharedMesh = WorkingMesh;
            V3_WorkingMesh = OriginalMesh.vertices;
            MeshManager.Instance.GetVertexRubber(vr, verticesCount);
            for (int i = 0; i < verticesCount; i++) {
                Vector3 vertex = V3_WorkingMesh[i];
                // Intensity is 1 - (max.y - y) / size.y. For example, with max.y 2, size.y 2 and
                // vertex y 1 it is 0.5.
                vr[i].Init(vertex, 1 - ((meshBoundsMax.y - vertex.y) / meshBoundsSize.y), i);
            }
        }

        for (int i = 0; i < verticesCount; i++) {
            vr[i].sleeping = false;
            // Offsets the rubber position away from the vertex, so the spring in update pulls it
            // back.
            vr[i].pos += diretion;
        }
        sleeping = false;
        effectCT = effectTime;
    }

    public void Recycle() {
        meshFilter.sharedMesh = OriginalMesh;
        if (WorkingMesh != null) {
            if (Application.isPlaying) Destroy(WorkingMesh); else DestroyImmediate(WorkingMesh);
        }
        WorkingMesh = null;
        MeshManager.Instance.RecycleVertexRubber(vr);
        vr.Clear();
    }


    void LateUpdate() {
        if (WorkingMesh == null)
            return;

        if (!sleeping) {
            V3_WorkingMesh = OriginalMesh.vertices;

            int hasSleeping = 0;
            for (int i = 0; i < verticesCount; i++) {
                VertexRubber v = vr[i];
                if (v.sleeping) {
                    hasSleeping++;
                    continue;
                }
                // Steps the rubber toward the original vertex. The Lerp by intensity then scales
                // how far the drawn vertex follows it, so an intensity near 0 barely moves.
                v.update(V3_WorkingMesh[v.id], effectCT);
                V3_WorkingMesh[v.id] = Vector3.Lerp(V3_WorkingMesh[v.id], v.pos, v.intensity);
            }
            WorkingMesh.vertices = V3_WorkingMesh;

            effectCT -= Time.deltaTime;
            // Stops only when the countdown has passed zero and every vertex sleeps. While it
            // runs, update clamps effectCT into 0..1 as the velocity factor, so damping starts
            // once fewer than 1s remain.
            if (effectCT <= 0 && hasSleeping == vr.Count) {
                sleeping = true;
                Recycle();
            }
        }
    }
}


/// <summary>
/// Per-vertex spring state; id maps the object back to its vertex slot in the mesh array.
/// </summary>
public class VertexRubber {
    public int id;
    public bool sleeping = false;
    public Vector3 pos, force, acc, vel;
    public float intensity = 1;
    private float factor = 1;


    public VertexRubber() {
        sleeping = false;
        factor = 1;
    }

    public void Init(Vector3 target, float i, int index) {
        pos = target;
        id = index;
        intensity = i;
        sleeping = false;
    }

    /// <summary>
    /// Spring step. Acceleration equals force (target - pos), and velocity is accumulated and
    /// scaled by factor. With factor 1 this does not decay. Example: pos.y 1, target 0 gives vel -1
    /// and pos 0, then pos -1, then it swings back.
    /// </summary>
    public void update(Vector3 target, float effectTime) {
        if (sleeping)
            return;

        factor = Mathf.Clamp01(effectTime);

        force.x = target.x - pos.x;
        force.y = target.y - pos.y;
        force.z = target.z - pos.z;

        acc.x = force.x;
        acc.y = force.y;
        acc.z = force.z;

        vel.x = (vel.x + acc.x) * factor;
        vel.y = (vel.y + acc.y) * factor;
        vel.z = (vel.z + acc.z) * factor;

        pos.x = pos.x + vel.x;
        pos.y = pos.y + vel.y;
        pos.z = pos.z + vel.z;

        var sleepVal = new Vector3(vel.x + force.x + acc.x, vel.y + force.y + acc.y, vel.z + force.z + acc.z);

        // Since acc equals force, the test is on vel + 2*force. Below 0.001 squared length the
        // vertex snaps to the target and sleeps.
        if (sleepVal.sqrMagnitude < 0.001f) {
            pos = target;
            this.sleeping = true;
        }
    }
}
