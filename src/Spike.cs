/*
 * Destroys every object tagged Platform or BackGround that enters this trigger.
 */
using UnityEngine;

public class Spike : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Platform") || collision.CompareTag("BackGround"))
        {
            Destroy(collision.gameObject);
        }
    }
}
