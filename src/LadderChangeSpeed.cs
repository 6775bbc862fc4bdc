using UnityEngine;

public class LadderChangeSpeed : MonoBehaviour
{
    /// <summary>
    /// Shared by every ladder. Leaving any ladder clears it, even if another ladder is still
    /// touching the player.
    /// </summary>
    public static bool isLaddering;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // The tag alone is not enough. Only the object carrying PlayerController switches
            // ladder speed.
            if (other.GetComponent<PlayerController>() != null)
            {
                PlayerController.Instance.playerMoveController.LadderSpeed(true);
                isLaddering = true;
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            if (other.GetComponent<PlayerController>() != null)
            {
                PlayerController.Instance.playerMoveController.LadderSpeed(false);
                isLaddering = false;
            }
        }
    }
}
