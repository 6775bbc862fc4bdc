/*
 * At Start, turns this player into a bot. It switches the input controller to simulated input
 * only, creates a child RobotPlayer wired to the player's lane, input and controller components,
 * and gives it a forward trigger volume.
 */
using UnityEngine;

[RequireComponent(typeof(PlayerController))]
[RequireComponent(typeof(PlayerInputControllor))]
public class RobotSetup : MonoBehaviour
{
    private PlayerController m_playerController;
    private PlayerInputControllor m_playerInput;
    private PlayerLaneController m_laneController;
    private PlayerMoveController m_moveController;
    private RobotPlayer m_robotPlayer;
    private BoxCollider m_collider;
    private Vector3 colliderSize = new Vector3(10, 5, 14);

    void Start()
    {
        m_playerController = GetComponent<PlayerController>();
        m_moveController = GetComponent<PlayerMoveController>();
        m_playerInput = GetComponent<PlayerInputControllor>();
        m_playerInput.simulateInput = true;
        m_playerInput.touchInput = false;
        m_playerInput.keyInput = false;
        m_laneController = GetComponent<PlayerLaneController>();

        GameObject robot = new GameObject("RobotPlayer");
        robot.transform.parent = transform;
        robot.transform.localPosition = Vector3.zero;

        m_robotPlayer = robot.AddComponent<RobotPlayer>();
        m_robotPlayer.m_laneController = m_laneController;
        m_robotPlayer.m_playerInput = m_playerInput;
        m_robotPlayer.m_playerController = m_playerController;
        m_robotPlayer.rayLength = colliderSize.z;
        m_moveController.moveStateChangeEvent -= m_robotPlayer.OnPlayerMoveStateChange;
        // Removing the handler before adding it keeps it subscribed once even if this runs again.
        m_moveController.moveStateChangeEvent += m_robotPlayer.OnPlayerMoveStateChange;

        // Init runs before the collider is added, so the lane lists exist before any trigger event
        // can arrive.
        m_robotPlayer.Init();

        m_collider = robot.AddComponent<BoxCollider>();
        // Centre (0, 2.5, 7) with size 10×5×14 makes the box start at the player and reach 14
        // units ahead, 5 up and 5 to each side.
        m_collider.center = new Vector3(0, colliderSize.y / 2, colliderSize.z / 2);
        m_collider.size = colliderSize;
        m_collider.isTrigger = true;
        // A kinematic Rigidbody without gravity lets the trigger receive events without the
        // physics engine moving the child.
        Rigidbody r = robot.AddComponent<Rigidbody>();
        r.useGravity = false;
        r.isKinematic = true;
    }
}
