/*
 * Singleton HUD that shows the score and two on-screen markers, one for the spikes and one for the
 * boss height. It fetches the player and spike from LevelController while it holds neither. Each
 * frame it scales each marker inversely with that target's distance from the player. It shows a
 * marker only while its target lies inside the camera's viewport. SetCanvas hides or shows the
 * whole HUD, as the level controllers do for boss fights.
 */
using UnityEngine;
using TMPro;

public class UIController : MonoBehaviour
{
    public static UIController instance;
    [SerializeField] private GameObject m_Canvas;
    [SerializeField] private TextMeshProUGUI m_spikeDistance;
    [SerializeField] private TextMeshProUGUI m_height;
    [SerializeField] private GameObject m_spikeIndicator;
    [SerializeField] private GameObject m_bossIndicator;
    private float m_maxHeight;
    [SerializeField] private GameObject m_player;
    [SerializeField] private GameObject m_spike;
    private void Awake()
    {
        if (instance && instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        instance = this;
    }

    // Update is called once per frame
    void Update()
    {
        if (!LevelController.instance.bossFight)
        {
            m_bossIndicator.gameObject.SetActive(false);
        }
        if (!LevelController.instance.spike)
        {
            m_spikeIndicator.gameObject.SetActive(false);
        }
        if (m_player && m_spike)
        {
            // Scale is 30 divided by the gap; for example, spikes 15 units below the player give
            // scale 2.
            m_spikeIndicator.transform.localScale = Vector3.one * 30 / (m_player.transform.position.y - m_spike.transform.position.y);
            m_bossIndicator.transform.localScale = Vector3.one * 30 / (LevelController.instance.bossHeight - m_player.transform.position.y);
            // Viewport coordinates run from 0 to 1 across the visible screen, so the checks below
            // test whether the target is on screen.
            Vector3 viewportPos = LevelController.instance.mainCamera.WorldToViewportPoint(m_spike.transform.position);
            if (LevelController.instance.spike && viewportPos.x > 0 && viewportPos.x < 1 && viewportPos.y > 0 && viewportPos.y < 1)
            {
                m_spikeIndicator.SetActive(true);
            }
            else
            {
                m_spikeIndicator.SetActive(false);
            }
            viewportPos = LevelController.instance.mainCamera.WorldToViewportPoint(new Vector3(0, LevelController.instance.bossHeight, 0));
            if (LevelController.instance.bossFight && viewportPos.x > 0 && viewportPos.x < 1 && viewportPos.y > 0 && viewportPos.y < 1)
            {
                m_bossIndicator.SetActive(true);
            }
            else
            {
                m_bossIndicator.SetActive(false);
            }
            m_height.text = LevelController.instance.CalculateScore().ToString();
            if (m_player.transform.position.y > m_maxHeight)
            {
                m_maxHeight = m_player.transform.position.y;
            }
        }
        else if (!m_player && !m_spike)
        {
            m_player = LevelController.instance.GetPlayer();
            m_spike = LevelController.instance.GetSpike();
        }
    }

    public void SetCanvas(bool set)
    {
        m_Canvas.SetActive(set);
    }
}
