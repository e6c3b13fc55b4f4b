/*
 * Chains highlighted markers so the player is led from one to the next. A marker starts lit or
 * unlit. When the player touches a lit marker, it dims and lights the next marker in the chain.
 * Touching an unlit marker does nothing.
 */
using UnityEngine;

public class HighLight : MonoBehaviour
{
    [SerializeField] private HighLight m_nextHighLight;
    [SerializeField] private bool m_highLight;
    [SerializeField] private Sprite m_highLightSprite;
    [SerializeField] private Sprite m_normalLightSprite;
    private SpriteRenderer m_sprd;
    private void Awake()
    {
        m_sprd = GetComponentInChildren<SpriteRenderer>();
    }
    void Start()
    {
        if (m_highLight)
        {
            m_sprd.sprite = m_highLightSprite;
        }
        else
        {
            m_sprd.sprite = m_normalLightSprite;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player") && m_highLight)
        {
            m_sprd.sprite = m_normalLightSprite;
            m_highLight = false;
            if (m_nextHighLight)
            {
                m_nextHighLight.StartHighLight();
            }
        }
    }

    /// <summary>
    /// Also sets m_highLight, so this marker reacts to the player and passes the light on in turn.
    /// </summary>
    protected void StartHighLight()
    {
        m_highLight = true;
        m_sprd.sprite = m_highLightSprite;
    }
}
