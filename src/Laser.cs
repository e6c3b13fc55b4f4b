using UnityEngine;

public class Laser : MonoBehaviour
{
    [SerializeField] private float m_speed;

    public Vector2 direction;

    void Start()
    {
        // direction is set right after Instantiate, before Start runs.
        GetComponent<Rigidbody2D>().velocity = direction * m_speed;
    }
}
