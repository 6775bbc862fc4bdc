/*
 * Tracks which road piece this object's trigger enters. Each new road updates the current road
 * index, and the start of a new section clears the section types.
 */
using UnityEngine;

/// <summary>
/// 小节 进入   离开检测
/// </summary>
public class SectionCheck : MonoBehaviour {
    
    int preSectionId = -1;
    RoadBase roadBase;
    Collider preCollider;
    void OnTriggerEnter(Collider col)
    {
        //路进入   
        if (col.CompareTag("EnterRoadCollider"))
        {
            // A repeat of the last collider seen, whether enter or leave, is ignored, so one road
            // reports only once.
            if (col == preCollider)
            {
                return;
            }
            preCollider = col;
            roadBase = col.transform.parent.GetComponent<RoadBase>();
            CreateSectionManager.Instance.curRoadIndex = roadBase.roadId;

            // Sections with id -1 are skipped. Otherwise RemoveSectionType runs once per change of
            // section id, not once per road.
            if (roadBase.sectionId != -1 && preSectionId != roadBase.sectionId)
            {
                preSectionId = roadBase.sectionId;
                CreateSectionManager.Instance.RemoveSectionType();
            }
        }
        //路离开
        else if (col.CompareTag("LeaveRoadCollider"))
        {
            if (col == preCollider)
            {
                return;
            }
            // Leaving only records the collider and the road; nothing else changes.
            preCollider = col;
            roadBase = col.transform.parent.GetComponent<RoadBase>();
        }
       
	}
}
