/*
 * Sets a Player-tagged body's scroll speed to this platform's speed while the two touch, and sets
 * it back to zero when contact ends.
 */
using UnityEngine;

public class ScrollingPlatform : MonoBehaviour
{
    [SerializeField] private float m_speed;

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.CompareTag("Player"))
        {
            // The colliding object must carry a PlayerController, which adds this speed to its
            // horizontal velocity every frame.
            collision.collider.GetComponent<PlayerController>().SetScrollerSpeed(m_speed);
        }
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.collider.CompareTag("Player"))
        {
            // Leaving the platform resets the scroll speed to zero, not to any earlier value.
            collision.collider.GetComponent<PlayerController>().SetScrollerSpeed(0);
        }
    }
}
