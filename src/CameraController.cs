/*
 * Keeps one camera that eases toward the player's height, or toward moveTo when there is no player
 * or inBossFight is set. LevelController assigns player when it spawns one.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public static CameraController instance;
    public GameObject player;
    public bool inBossFight;
    public Vector3 moveTo;
    private void Awake()
    {
        // Detached from any parent so that only Update drives the camera's world position.
        gameObject.transform.SetParent(null);
        // Singleton
        if (instance && instance != this)
        {
            Destroy(this.gameObject);
        }
        else
        {
            instance = this;
        }
        moveTo = Vector3.zero;
    }
    
    void Update()
    {
        if (player && !inBossFight)
        {
            transform.position = Vector3.Lerp(transform.position, new Vector3(0, player.transform.position.y, -10), 0.05f);
            return;
        }
        else if (moveTo != Vector3.zero)
        {
            transform.position = Vector3.Lerp(transform.position, moveTo, 0.05f);
        }
    }
}
