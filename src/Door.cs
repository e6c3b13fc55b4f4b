/*
 * Loads the next level when the player enters this trigger.
 */
using UnityEngine;

public class Door : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            GameController.instance.LoadNextLevel();
        }
    }
}
