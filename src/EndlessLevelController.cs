/*
 * Runs the endless variant of LevelController. It reuses the base platform generator but records
 * the highest point reached and caps the rising spike speed. It cycles through an array of bosses
 * placed at shrinking intervals down to m_minBossInterval. Continue moves the next boss height up
 * by the current interval, halves that interval, adds 100 points and builds more platforms. The
 * score is the best height plus these bonuses.
 */
using UnityEngine;

public class EndlessLevelController : LevelController
{
    public int score;
    public float height;
    [SerializeField] private float m_maxSpikeSpeed = 2;
    [SerializeField] private float m_bossInterval = 400;
    [SerializeField] private float m_minBossInterval = 100;
    [SerializeField] protected GameObject[] m_bossObjects;
    private int m_bossIndex;

    /// <summary>
    /// Same singleton rule as the base class; the early return keeps a duplicate from overwriting
    /// instance.
    /// </summary>
    void Awake()
    {
        // Singleton
        if (instance && instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        instance = this;
    }


    void Start()
    {
        InitLevel();
    }

    void Update()
    {
        if (m_player)
        {
            // height keeps only the maximum, so falling never lowers the score.
            height = Mathf.Max(height, m_player.transform.position.y);
        }
        if (m_player && bossFight && !m_inBossFight)
        {
            if (spike)
            {
                // Speed grows with height but is capped at m_maxSpikeSpeed; for example, speed 1
                // with ratio 0.01 at height 150 gives 2.5, clamped to 2.
                m_spikeRigidbody.velocity = new Vector2(0, Mathf.Min(m_maxSpikeSpeed, spikeSpeed + m_player.transform.position.y * m_heightSpeedRatio));
            }
            if (m_player.transform.position.y > m_levels[m_levelIndex].maxHeight && m_levelIndex < m_levels.Length - 1)
            {
                m_levelIndex++;
            }
            // A boss spawns 50 units above bossHeight once the player is within 10 units of it.
            // m_inBossFight then blocks this whole block until Continue clears it.
            if (m_player.transform.position.y > bossHeight - 10)
            {
                m_inBossFight = true;
                if (m_bossIndex < m_bossObjects.Length)
                {
                    Instantiate(m_bossObjects[m_bossIndex], new Vector3(0, bossHeight + 50, 0), Quaternion.identity);
                    m_bossIndex++;
                }
                else if (m_bossObjects.Length > 0)
                {
                    m_bossIndex = 0;
                    Instantiate(m_bossObjects[m_bossIndex], new Vector3(0, bossHeight + 50, 0), Quaternion.identity);
                    m_bossIndex++;
                }
            }
        }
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
        if (m_playerWakeUp)
        {
            StartCoroutine(m_player.GetComponent<PlayerController>().WakeUp());
        }
        if (m_canFire)
        {
            m_player.GetComponent<PlayerController>().canFire = true;
        }
        m_mainCamera.player = m_player;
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


    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player") && m_player.transform.position.y < bossHeight && m_randomLevelGeneration)
        {
            InitNewLevel(10);
        }
    }

    public override void BossFight()
    {
        if (spike)
        {
            m_spikeRigidbody.velocity = Vector2.zero;
        }
        UIController.instance.SetCanvas(false);
    }

    public override void Continue()
    {
        m_inBossFight = false;
        UIController.instance.SetCanvas(true);
        bossHeight += m_bossInterval;
        // With the defaults of 400 and 100, successive boss gaps are 400, 200, 100, 100 and so on.
        m_bossInterval = Mathf.Max(m_bossInterval / 2, m_minBossInterval);
        // Leaves a 20-unit gap above the last platform before the next batch is built.
        lastPlatform += new Vector3(0, 20, 0);
        InitNewLevel(10);
        score += 100;
        // Moves this trigger to the top of the new batch.
        gameObject.transform.position = lastPlatform;
    }

    public override int CalculateScore()
    {
        return Mathf.RoundToInt(height) + score;
    }
}
