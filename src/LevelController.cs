/*
 * Defines level data and the base level runner. The runner spawns the player, side walls and
 * rising spikes, builds platforms upward, and starts a boss near bossHeight. Each Level holds
 * weighted platform prefabs and gap limits, and m_levelIndex advances as the player passes each
 * level's maxHeight. InitNewLevel builds platforms in batches and moves this object's trigger to
 * where each batch starts, so reaching that trigger builds the next batch. GameController is told
 * the game is over whenever the player object is gone.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

[Serializable]
public class Platform
{
    public GameObject platform;
    /// <summary>
    /// Chance of choosing this prefab. Weights are read as consecutive slices of 0 to 1, and any
    /// leftover probability yields the standard platform.
    /// </summary>
    public float m_probability;
    public float height;
}


[Serializable]
public class Level
{
    public Platform[] platforms;
    /// <summary>
    /// The level index advances once the player climbs above this height.
    /// </summary>
    public float maxHeight;
    public float minGapX = 5;
    public float minGapY = 4;
    public float maxGapY = 5.5f;
}

public class LevelController : MonoBehaviour
{
    public static LevelController instance;
    [SerializeField] protected GameObject playerObject;
    [SerializeField] protected bool m_playerWakeUp;
    [SerializeField] protected bool m_randomLevelGeneration = true;
    public GameObject m_player;
    public PlayerController player;
    [SerializeField] protected bool m_canFire;
    /// <summary>
    /// Top of the generated column; each new platform is placed relative to it.
    /// </summary>
    protected Vector3 lastPlatform = Vector3.zero;
    [SerializeField] protected GameObject m_standardPlatform;
    [SerializeField] protected Level[] m_levels;
    [SerializeField] protected int m_levelIndex;
    [SerializeField] protected GameObject wall;
    [SerializeField] protected GameObject spikes;
    protected GameObject m_spikeInstance;
    protected Rigidbody2D m_spikeRigidbody;
    [SerializeField] protected float spikeSpeed;
    [SerializeField] protected float m_heightSpeedRatio;
    [SerializeField] protected GameObject m_bossObject;
    public bool spike = true;
    /// <summary>
    /// Target height for the boss. Generation stops there, and InitNewPlatform raises it if a
    /// platform overshoots.
    /// </summary>
    public float bossHeight;
    public bool bossFight = true;
    [SerializeField] protected Slider m_miniMap;
    protected bool m_inBossFight;
    public float gameWidth;
    protected CameraController m_mainCamera;
    public Camera mainCamera;
    protected GameObject m_platforms;
    private void Awake()
    {
        // Singleton
        if (instance && instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        m_miniMap.maxValue = bossHeight;
        InitLevel();
    }

    // Update is called once per frame
    void Update()
    {
        if (m_player)
        {
            m_miniMap.value = m_player.transform.position.y;
        }
        if (m_player && bossFight && !m_inBossFight)
        {
            if (spike)
            {
                // Spike speed rises linearly with height; for example, speed 1 with ratio 0.01 at
                // height 200 gives 3.
                m_spikeRigidbody.velocity = new Vector2(0, spikeSpeed + m_player.transform.position.y * m_heightSpeedRatio);
            }
            // Advances at most one level per frame and never past the last entry.
            if (m_player.transform.position.y > m_levels[m_levelIndex].maxHeight && m_levelIndex < m_levels.Length - 1)
            {
                m_levelIndex++;
            }
            if (m_player.transform.position.y > bossHeight - 10)
            {
                m_inBossFight = true;
                Instantiate(m_bossObject, new Vector3(0, bossHeight + 50, 0), Quaternion.identity);
            }
        }
        // A destroyed player sets GameOver; a live player clears it again.
        if (!m_player)
        {
            GameController.instance.GameOver = true;
            return;
        }
        else GameController.instance.GameOver = false;
    }

    private void InitLevel()
    {
        m_mainCamera = CameraController.instance;
        m_player = Instantiate(playerObject);
        player = m_player.GetComponent<PlayerController>();
        if (m_playerWakeUp)
        {
            StartCoroutine(m_player.GetComponent<PlayerController>().WakeUp());
        }
        if (m_canFire)
        {
            m_player.GetComponent<PlayerController>().canFire = true;
        }
        m_mainCamera.player = m_player;
        // The walls are children of the camera so they move with it; the left wall is mirrored by
        // negating its x scale.
        GameObject go = Instantiate(wall, m_mainCamera.gameObject.transform);
        go.transform.position = new Vector3(-gameWidth / 2, 0, 5);
        go.transform.localScale = new Vector3(-go.transform.localScale.x, go.transform.localScale.y, go.transform.localScale.z);
        Instantiate(wall, m_mainCamera.gameObject.transform).transform.position = new Vector3(gameWidth / 2, 0, 5);
        m_platforms = new GameObject("Platforms");
        m_platforms.transform.position = Vector3.zero;
        if (m_randomLevelGeneration)
        {
            InitNewLevel(20);
            InitNewLevel(20);
        }
        if (spike)
        {
            m_spikeInstance = Instantiate(spikes);
            m_spikeRigidbody = m_spikeInstance.GetComponent<Rigidbody2D>();
            m_spikeRigidbody.velocity = new Vector2(0, spikeSpeed);
        }
    }

    public void InitNewPlatform()
    {
        if (lastPlatform.y < bossHeight)
        {
            // Each step rises by a random gap between minGapY and maxGapY.
            lastPlatform += new Vector3(0, UnityEngine.Random.Range(m_levels[m_levelIndex].minGapY, m_levels[m_levelIndex].maxGapY), 0);
            // Keeps the base point within 4 units of each wall by reflecting it; with gameWidth 20
            // the limit is 6, so x 8 becomes -8 + 6 = -2.
            if (lastPlatform.x > gameWidth / 2 - 4)
            {
                lastPlatform = new Vector3(-lastPlatform.x + (gameWidth / 2 - 4), lastPlatform.y, 0);
            }
            if (lastPlatform.x < -gameWidth / 2 + 4)
            {
                lastPlatform = new Vector3(-lastPlatform.x - (gameWidth / 2 - 4), lastPlatform.y, 0);
            }
            GameObject pf = null;
            float height = 0;
            float currentProb = 0;
            // Weighted pick: with weights 0.2 and 0.3, a roll of 0.35 falls in the second slice
            // (0.2 to 0.5), and a roll of 0.7 picks nothing.
            float randomProb = UnityEngine.Random.Range(0f, 1f);
            foreach (var p in m_levels[m_levelIndex].platforms)
            {
                if (randomProb >= currentProb && randomProb < currentProb + p.m_probability)
                {
                    pf = p.platform;
                    height = p.height;
                    break;
                }
                currentProb += p.m_probability;
            }
            // When nothing is picked, a standard platform is shifted to a random side by at least
            // minGapX, and lastPlatform.x stays unchanged.
            if (!pf)
            {
                float x = 0;
                if (UnityEngine.Random.Range(0f, 1f) < 0.5)
                {
                    x = UnityEngine.Random.Range(m_levels[m_levelIndex].minGapX, gameWidth / 2 - 4);
                }
                else
                {
                    x = UnityEngine.Random.Range(-m_levels[m_levelIndex].minGapX, -gameWidth / 2 + 4);
                }
                Instantiate(m_standardPlatform, lastPlatform + new Vector3(x, 0, 0), Quaternion.identity, m_platforms.transform);
            }
            else
            {
                Instantiate(pf, lastPlatform, Quaternion.identity, m_platforms.transform);
                // A chosen prefab sits at the base point, and its height is added so the next gap
                // starts above it.
                lastPlatform += new Vector3(0, height, 0);
            }
            if (lastPlatform.y >= bossHeight)
            {
                bossHeight = lastPlatform.y;
            }
        }
    }

    private GameObject PlatformRandomSelection(Platform[] platforms)
    {
        float currentProb = 0;
        float randomProb = UnityEngine.Random.Range(0f, 1f);
        foreach (var p in platforms)
        {
            if (randomProb >= currentProb && randomProb < currentProb + p.m_probability)
            {
                return p.platform;
            }
            currentProb += p.m_probability;
        }
        return m_standardPlatform;
    }

    public void InitNewLevel(int platformCount)
    {
        // Moving this object to the batch's start puts its trigger there, so OnTriggerEnter2D
        // builds the next batch when the player climbs to it.
        transform.position = lastPlatform;
        for (int i = 0; i < platformCount; i++)
        {
            InitNewPlatform();
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // No new batch is built once the player is above bossHeight or when random generation is
        // off.
        if (collision.CompareTag("Player") && m_player.transform.position.y < bossHeight && m_randomLevelGeneration)
        {
            InitNewLevel(10);
        }
    }

    public GameObject GetPlayer()
    {
        return m_player;
    }

    public GameObject GetSpike()
    {
        return m_spikeInstance;
    }

    public virtual void BossFight()
    {
        if (spike)
        {
            m_spikeRigidbody.velocity = Vector2.zero;
        }
        UIController.instance.SetCanvas(false);
    }

    public virtual void Continue()
    {
        GameController.instance.LoadNextLevel();
    }

    public virtual int CalculateScore()
    {
        // The score is the distance left to bossHeight, never below 0; for example, bossHeight 300
        // at y 120 gives 180.
        return Mathf.RoundToInt(Mathf.Max(bossHeight - m_player.transform.position.y, 0));
    }
}
