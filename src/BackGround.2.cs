/*
 * Builds a column of background copies spaced m_distance apart under one new parent, cycling
 * through the m_backgrounds prefabs. This trigger starts at height m_distance and rises one
 * m_distance with each player contact, and each contact adds one more copy on top.
 */
using UnityEngine;

public class BackGround : MonoBehaviour
{
    [SerializeField]
    GameObject[] m_backgrounds;
    [SerializeField]
    float m_distance;

    GameObject m_background;
    int m_bgIndex;

    private void Start()
    {
        InitBackGround();
    }

    void InitBackGround()
    {
        transform.position = new Vector3(0, m_distance, 0);
        m_background = new GameObject("BackGrounds");
        m_background.transform.position = Vector3.zero;
        for (int i = 0; i < m_backgrounds.Length; ++i)
        {
            InitNewBackGround();
        }
    }
    void InitNewBackGround()
    {
        // Index modulo length cycles the prefabs: with three prefabs, index 4 reuses prefab 1 at
        // height 4 * m_distance.
        Instantiate(m_backgrounds[m_bgIndex % m_backgrounds.Length], new Vector3(0, m_distance * m_bgIndex, 0), Quaternion.identity, m_background.transform);
        m_bgIndex++;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            InitNewBackGround();
            transform.position += new Vector3(0, m_distance, 0);
        }
    }
}
