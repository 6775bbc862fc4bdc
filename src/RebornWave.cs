/*
 * Plays the attack-wave sound once at start, then moves forward every frame at the current level
 * speed plus 20 units per second.
 */
using UnityEngine;

public class RebornWave : MonoBehaviour {

    float moveSpeed;
    void Start()
    {
        AudioManager.Instance.PlaySound(SoundName.AttackWave);
        moveSpeed = PlayerMoveData.Instance.GetCurLevelSpeed()+20;
    }

    void Update()
    {
        this.transform.Translate(Vector3.forward * Time.deltaTime * moveSpeed);
    }
}
