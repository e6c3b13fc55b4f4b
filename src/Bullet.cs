using UnityEngine;

public class Bullet : MonoBehaviour
{
    Rigidbody2D m_rb2d;

    [SerializeField] private float x;
    [SerializeField] private float y;

    Vector2 m_speed;

    // Start is called before the first frame update
    void Start()
    {
        this.m_rb2d = GetComponent<Rigidbody2D>();
        // Velocity is only applied here, so SetVelocity must be called before Start runs, in the
        // same frame as Instantiate.
        this.m_rb2d.velocity = m_speed;
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void SetVelocity(Vector2 speed)
    {
        this.m_speed = speed;

    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Wall"))
        {
            // Walls flip only the horizontal speed.
            m_rb2d.velocity = new Vector2(-m_rb2d.velocity.x, m_rb2d.velocity.y);
        }

        if (collision.CompareTag("Platform"))
        {
            //Usamos el punto mas cercano del objeto para restarle a la posicion del personaje y obtener la direccion del punto mas cercano
            Vector2 distance = collision.ClosestPoint(this.transform.position) - new Vector2(this.transform.position.x, this.transform.position.y);
            //Nos abcisas y ordenadas positivas de la direccion de cada punto
            if (Mathf.Abs(distance.y) > Mathf.Abs(distance.x))
                m_rb2d.velocity = new Vector2(m_rb2d.velocity.x, -m_rb2d.velocity.y);
            else
                m_rb2d.velocity = new Vector2(-m_rb2d.velocity.x, m_rb2d.velocity.y);
        }

        if (collision.CompareTag("Enemy"))
        {
            // Any Enemy-tagged object removes the bullet.
            Destroy(this.gameObject);
        }
    }
}
