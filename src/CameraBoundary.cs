/*
 * Acts on colliders leaving this trigger: the player dies on leaving only during a boss fight, and
 * anything tagged Bullet is destroyed whenever it leaves.
 */
using UnityEngine;

public class CameraBoundary : MonoBehaviour
{
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Player") && CameraController.instance.inBossFight)
        {
            collision.GetComponent<PlayerController>().Death();
        }
        if (collision.CompareTag("Bullet"))
        {
            Destroy(collision.gameObject);
        }
    }
}
