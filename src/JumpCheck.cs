using UnityEngine;

public class JumpCheck : MonoBehaviour
{
    private ItemBase itemBase;

    private void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Player"))
        {
            // Counts only when the player enters while airborne, meaning they jumped over the
            // obstacle.
            if (!PlayerController.Instance.playerMoveController.IsPlayerGrounded())
            {
                GameData.Instance.SkipRoadblocks++;
                itemBase = transform.parent.GetComponent<ItemBase>();
            }
        }
    }
}
