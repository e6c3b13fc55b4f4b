/*
 * Breaks when the player touches it: it swaps in the destroyed sprite and removes the platform
 * after m_DestroyDelay seconds.
 */
using UnityEngine;

public class GlassPlatform : MonoBehaviour
{
    [SerializeField] private float m_DestroyDelay;
    [SerializeField] private Sprite m_destroyed;

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.CompareTag("Player"))
        {
            GetComponentInChildren<SpriteRenderer>().sprite = m_destroyed;
            Destroy(gameObject, m_DestroyDelay);
        }
    }
}
