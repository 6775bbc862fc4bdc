/*
 * Drives an automated player. A trigger volume collects nearby props and obstacles into three
 * per-lane lists ordered by z. CheckLane turns those lists into a passable flag for each lane.
 * LateUpdate casts a short forward ray and reacts to the obstacle directly ahead by writing a
 * simulated input. Lanes are indexed by the LaneType's integer value, and neighbouring lanes are
 * reached by adding or subtracting one. Init must run before any trigger or death event, because
 * it creates the three lists every other method indexes.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 目前只是通过碰撞器进行模拟
/// 如果想要精确位置，可以做射线检测
/// </summary>
public class RobotPlayer : MonoBehaviour
{

    public PlayerController m_playerController;
    public PlayerInputControllor m_playerInput;
    public PlayerLaneController m_laneController;

    private ItemBase itemBase;
    private const int laneCount = 3;
    private LaneType lt;
    private RaycastHit forwardHit;
    private RaycastHit leftHit;
    private RaycastHit rightHit;
    private LayerMask mask;
    private Vector3 rayOffset = new Vector3(0,0.5f,0);
    private Transform m_trans;
    public float rayLength;
    /// <summary>
    /// Instance ID of the last obstacle handled in LateUpdate, so a ray that keeps hitting the same
    /// obstacle over many frames acts on it once.
    /// </summary>
    private int preInstanceId;

    private List<List<ItemBase>> threeLaneItemList = new List<List<ItemBase>>();
    /// <summary>
    /// 1 marks a lane as passable and 0 as blocked; CheckLane and death reset all three to 1, and
    /// LateUpdate may set a neighbour to 0 between checks.
    /// </summary>
    private int[] canGoLaneState = new int[laneCount];
    private ItemBase faceItem;

    private void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("ItemProp") || col.CompareTag("ItemObs"))
        {
            // The ItemBase may sit on a parent of the collider; colliders with no ItemBase above
            // them are ignored.
            itemBase = col.GetComponentInParent<ItemBase>();
            if (itemBase == null)
                return;
            DealWithItemList("Add", itemBase);
            // Lane flags are recomputed after every list change, on both enter and exit.
            CheckLane();
        }
    }

    private void OnTriggerExit(Collider col)
    {
        if (col.CompareTag("ItemProp") || col.CompareTag("ItemObs"))
        {
            itemBase = col.GetComponentInParent<ItemBase>();
            if (itemBase == null)
                return;
            DealWithItemList("Remove", itemBase);
            CheckLane();
        }
    }

    public void OnPlayerMoveStateChange(PlayerMoveController.PlayerMoveState moveState)
    {
        // Only the Dead state clears tracked items and reopens every lane; other state changes are
        // ignored.
        if (moveState != PlayerMoveController.PlayerMoveState.Dead)
        {
            return;
        }
        for (int i = 0; i < laneCount; i++)
        {
            threeLaneItemList[i].Clear();
        }
        canGoLaneState[0] = 1;
        canGoLaneState[1] = 1;
        canGoLaneState[2] = 1;
    }

    private void DealWithItemList(string handle, ItemBase item)
    {
        // The lane is worked out from the item's current x, so Remove finds the entry only if the
        // item is still in the lane it was added to.
        lt = m_laneController.GetItemLaneType(item.transform.position.x);
        List<ItemBase> list = threeLaneItemList[(int)lt];

        if (handle.CompareTo("Add") == 0)
        {
            if (list.Contains(item))
            {
                return;
            }
            bool isInsert = false;
            // Keeps each list sorted by ascending z, nearest item first; for example, with z
            // values [10, 20], an item at 15 is inserted at index 1, and one at 25 is appended;
            // equal z goes after existing entries.
            for (int j = 0; j < list.Count; j++)
            {
                if(item.transform.position.z < list[j].transform.position.z)
                {
                    list.Insert(j, item);
                    isInsert = true;
                    break;
                }
            }

            if (!isInsert)
            {
                list.Add(item);
            }
        }
        else if (handle.CompareTo("Remove") == 0)
        {
            if (!list.Contains(item))    
                return;

            for (int j = 0; j < list.Count; j++)
            {
                // Besides the leaving item, any entry whose GameObject is inactive is dropped here
                // as well.
                if (!list[j].gameObject.activeSelf || list[j] == item)
                {
                    list.RemoveAt(j);
                    // Steps back after RemoveAt so the element that shifted into slot j is not
                    // skipped.
                    j--;
                }
            }
        }
    }

    private void CheckLane()
    {
        if (LadderChangeSpeed.isLaddering)
        {
            return;
        }

        canGoLaneState[0] = 1;
        canGoLaneState[1] = 1;
        canGoLaneState[2] = 1;
        for (int i = 0; i < laneCount; i++)
        {
            if (threeLaneItemList[i].Count == 0) // 没有前置道具，直接跳过
            {
                continue;
            }
            // Scans nearest first: an entry whose second handleCode character is 0 blocks the
            // lane, and one whose second character is 5 ends the scan, so an entry with 5 followed
            // by an entry with 0 leaves the lane open; any handleCode other than "0" needs at
            // least two characters or Substring throws.
            for (int j = 0; j < threeLaneItemList[i].Count; j++)
            {
                if (threeLaneItemList[i][j].handleCode.CompareTo("0") == 0)   // 数据配置无效，跳过
                {
                    continue;
                }
                if (threeLaneItemList[i][j].handleCode.Substring(1, 1).CompareTo("0") == 0) // 第二位为不可操作障碍物的，表示不可过
                {
                    canGoLaneState[i] = 0;
                    break;
                }
                else if (threeLaneItemList[i][j].handleCode.Substring(1, 1).CompareTo("5") == 0) // 碰到Z范围外的数据，直接跳出退出
                {
                    break;
                }
            }
        }
        // With every lane blocked it only logs and changes no input.
        if (canGoLaneState[0] + canGoLaneState[1] + canGoLaneState[2] == 0)
        {
            Debug.Log("我无路可走了啊。");
            return;
        }
        // With all lanes open, a player in a side lane gets the opposite direction as input, back
        // toward Center; in Center nothing is sent.
        if (canGoLaneState[0] + canGoLaneState[1] + canGoLaneState[2] == 3) // 当前赛道无物体
        {
            if (m_laneController.curLaneType == LaneType.Left)
            {
                m_playerInput.SimulatePlayerInput = PlayerInputType.Right;
            }
            else if (m_laneController.curLaneType == LaneType.Right)
            {
                m_playerInput.SimulatePlayerInput = PlayerInputType.Left;
            }
            return;
        }
    }

    public void Init()
    {
        m_trans = transform;
        mask = 1 << LayerMask.NameToLayer("Item");
        for (int i = 0; i < laneCount; i++)
        {
            List<ItemBase> list = new List<ItemBase>();
            threeLaneItemList.Add(list);
        }
    }

    private void LateUpdate()
    {
        if (LadderChangeSpeed.isLaddering)
        {
            return;
        }

        // The ray starts half a unit above the player, reaches 4 units forward, and only hits the
        // Item layer, so it is much shorter than the trigger volume.
        if (Physics.Raycast(m_trans.position + rayOffset, Vector3.forward, out forwardHit, 4, mask))
        {
            if (forwardHit.collider.CompareTag("ItemObs"))
            {
                faceItem = forwardHit.collider.GetComponentInParent<ItemBase>();
                // preInstanceId is stored before the handleCode "0" check, so an obstacle with
                // that code is also examined only once.
                if (faceItem.GetInstanceID() == preInstanceId)
                {
                    return;
                }
                preInstanceId = faceItem.GetInstanceID();
                if (faceItem.handleCode.CompareTo("0") == 0)
                {
                    return;
                }
                Debug.Log("Face " + faceItem.handleCode);
                // If the current lane is blocked, short 2-unit side rays mark an adjacent lane
                // blocked when an obstacle is beside the player, before an escape direction is
                // chosen.
                if (canGoLaneState[(int)m_laneController.curLaneType] == 0)
                {
                    if (m_laneController.curLaneType != LaneType.Left)
                    {
                        if (Physics.Raycast(m_trans.position + rayOffset, Vector3.left, out leftHit, 2, mask))
                        {
                            if (leftHit.collider.CompareTag("ItemObs"))
                            {
                                Debug.Log("左边有野 ： " + leftHit.collider.transform.parent.name);
                                canGoLaneState[(int)m_laneController.curLaneType - 1] = 0;
                            }
                        }
                    }
                    if (m_laneController.curLaneType != LaneType.Right)
                    {
                        if (Physics.Raycast(m_trans.position + rayOffset, Vector3.right, out rightHit, 2, mask))
                        {
                            if (rightHit.collider.CompareTag("ItemObs"))
                            {
                                Debug.Log("右边有野 ： " + rightHit.collider.transform.parent.name);
                                canGoLaneState[(int)m_laneController.curLaneType + 1] = 0;
                            }
                        }
                    }
                    switch (m_laneController.curLaneType)
                    {
                        case LaneType.Center:
                            // From Center, Left is preferred when its flag is 1; otherwise Right
                            // is chosen without checking its flag.
                            if (canGoLaneState[0] == 1)
                            {
                                m_playerInput.SimulatePlayerInput = PlayerInputType.Left;
                            }
                            else
                            {
                                m_playerInput.SimulatePlayerInput = PlayerInputType.Right;
                            }
                            break;
                        case LaneType.Left:
                            // In a side lane, the move toward Center is taken when the flag at
                            // index 0, or index 2 for Right, is 0; otherwise it only logs.
                            if (canGoLaneState[0] == 0)
                            {
                                m_playerInput.SimulatePlayerInput = PlayerInputType.Right;
                            }
                            else
                            {
                                Debug.Log("我无路可走了啊。");
                            }
                            break;
                        case LaneType.Right:
                            if (canGoLaneState[2] == 0)
                            {
                                m_playerInput.SimulatePlayerInput = PlayerInputType.Left;
                            }
                            else
                            {
                                Debug.Log("我无路可走了啊。");
                            }
                            break;
                    }
                }
                else
                {
                    // Lane passable: a second handleCode character of 3 sends Down, and any other
                    // sends Up.
                    if (faceItem.handleCode.Substring(1, 1).CompareTo("3") == 0)
                    {
                        m_playerInput.SimulatePlayerInput = PlayerInputType.Down;
                    }
                    else
                    {
                        m_playerInput.SimulatePlayerInput = PlayerInputType.Up;
                    }
                }
            }
        }
    }
}
