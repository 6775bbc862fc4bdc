/*
 * Holds a road piece's ids, scene and road types and its start and end markers; Init assigns the
 * ids and finds markers by child name when unset.
 */
using UnityEngine;

public class RoadBase : MonoBehaviour
{
    //id加onstart中的Get与Set放在Init中统一处理
    public int roadId;
    [HideInInspector] public int sectionId;
    public SceneType startSceneType;
    public SceneType endSceneType;
    public RoadType roadType;
    public Transform startPointTran;
    public Transform endPointTran;

    public virtual void Init(int Id,int sId)
    {
        roadId = Id;
        sectionId = sId;
        if(startPointTran == null)
        {
            startPointTran = transform.Find("StartPoint");
        }
        if(endPointTran == null)
        {
            endPointTran = transform.Find("EndPoint");
        }
    }
}
