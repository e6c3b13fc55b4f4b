/*
 * Runs a moving, laser-firing boss fight. When the boss is less than m_triggerDistance above the
 * grounded player, an optional start conversation plays with the player frozen. The boss then
 * walks through its m_movements list and fires lasers from the fire points in turn on a fixed
 * schedule. Only player bullets hurt it; at zero health it clears its lasers, plays the defeat
 * conversation or waits three seconds, and asks GameController to load the next level. The Move
 * coroutine sets a velocity for each timed step, and Update applies it every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SecondBoss : MonoBehaviour
{
    [SerializeField]
    protected float m_triggerDistance = 35;
    [SerializeField]
    protected float m_cameraDisplace = 25;
    [SerializeField]
    protected Movement[] m_movements;
    [SerializeField]
    protected bool loop;
    /// <summary>
    /// Index of the next entry in m_movements; it keeps rising past the end when loop is off.
    /// </summary>
    protected int index;
    protected bool m_isMoving;
    /// <summary>
    /// Velocity for the current step in units per second, applied in Update through
    /// Transform.Translate in local space.
    /// </summary>
    protected Vector2 m_movement;

    [SerializeField]
    protected int m_health;
    [SerializeField]
    protected GameObject m_bullet;
    [SerializeField]
    protected float laserLifeTime;
    [SerializeField]
    protected Transform[] m_fireTransforms;
    [SerializeField]
    protected float m_attackInterval;

    protected bool m_inConversation;

    protected List<GameObject> bullets = new List<GameObject>();
    protected int m_currentCannon;
    protected float m_attackTime;
    protected bool inBossFight;
    protected bool destroyed;
    [SerializeField]
    protected GameObject weapon;
    [SerializeField]
    protected Slider m_healthBar;
    protected Animator m_animator;

    [SerializeField]
    protected Conversation m_startConversation = default;
    [SerializeField]
    protected Conversation m_defeatConversation = default;

    private void Awake() => m_animator = GetComponent<Animator>();
    protected virtual void Update()
    {
        if (m_isMoving)
            this.transform.Translate(m_movement * Time.deltaTime);
        if (LevelController.instance.m_player)
        {

            if (transform.position.y - LevelController.instance.m_player.transform.position.y < m_triggerDistance && !m_inConversation && !inBossFight && LevelController.instance.player.Grounded())
            {
                m_inConversation = true;
                m_healthBar.maxValue = m_health;
                StartCoroutine(BossStart());
                CameraController.instance.inBossFight = true;
                // The camera is centered m_cameraDisplace below the boss's height.
                CameraController.instance.moveTo = new Vector3(0, transform.position.y - m_cameraDisplace, -10);
                LevelController.instance.BossFight();
            }

            if (inBossFight && !destroyed && Time.time >= m_attackTime)
            {
                var laserClone = Instantiate(m_bullet, m_fireTransforms[m_currentCannon % m_fireTransforms.Length].position, Quaternion.identity);
                bullets.Add(laserClone);
                Vector2 bulletDir = (LevelController.instance.m_player.transform.position - m_fireTransforms[m_currentCannon % m_fireTransforms.Length].position).normalized;
                float angle = Mathf.Atan2(bulletDir.y, bulletDir.x) * Mathf.Rad2Deg;
                laserClone.transform.rotation = Quaternion.Euler(0, 0, angle - 90);
                laserClone.GetComponent<Laser>().direction = bulletDir;
                Destroy(laserClone, laserLifeTime);
                m_currentCannon++;
                // Adding to the previous shot time keeps a steady rate: any delayed shots are
                // fired one per frame until the schedule catches up.
                m_attackTime += m_attackInterval;
            }
        }
    }
    /// <summary>
    /// Movement starts only after the conversation, so the boss stands still while it plays.
    /// </summary>
    protected virtual IEnumerator BossStart()
    {
        LevelController.instance.player.DisableMovement();
        if (m_startConversation)
            yield return m_startConversation.StartConversation();
        inBossFight = true;
        LevelController.instance.player.EnableMovement();
        m_attackTime = Time.time + m_attackInterval * m_health / 8;
        m_isMoving = true;
        NextMove();
        //Nos coloca en la fase inicial del boss.
    }
    /// <summary>
    /// Starts the step at index, or restarts from entry 0 once the list is exhausted and loop is
    /// set; with neither, nothing starts and the boss stops. index is raised in every case, so with
    /// three entries and loop on, the order is 0, 1, 2, 0, 1 and so on.
    /// </summary>
    protected void NextMove()
    {
        if (index < m_movements.Length)
        {
            StartCoroutine(Move(new Vector2(m_movements[index].x, m_movements[index].y), m_movements[index].time));
        }
        else if (loop)
        {
            index = 0;
            StartCoroutine(Move(new Vector2(m_movements[index].x, m_movements[index].y), m_movements[index].time));
        }
        index++;
    }
    IEnumerator Move(Vector2 movement, float time)
    {
        // Dividing by time spreads the whole offset over the step: offset (4, 0) over 2 seconds
        // moves 2 units per second along x.
        m_movement = movement / time;
        m_isMoving = true;
        // When the step ends, m_isMoving is cleared, and NextMove starts the next Move at once,
        // which sets it again in the same frame.
        yield return new WaitForSeconds(time);
        m_isMoving = false;
        NextMove();

    }
    /// <summary>
    /// Unlike the other bosses, only Player Bullet hits count and no Hit animation plays; the
    /// health bar refresh runs on every contact.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player Bullet"))
        {
            m_health -= 1;
            Destroy(collision.gameObject);
        }
        m_healthBar.value = m_health;
        if (m_health <= 0 && !destroyed)
            StartCoroutine(BossDefeated());
    }

    protected virtual IEnumerator BossDefeated()
    {
        foreach (GameObject g in bullets)
        {
            Destroy(g);
        }
        m_healthBar.gameObject.SetActive(false);
        destroyed = true;
        // The defeat conversation, when set, replaces the fixed three-second pause.
        if (m_defeatConversation)
            yield return m_defeatConversation.StartConversation();
        else
            yield return new WaitForSeconds(3);
        GameController.instance.LoadNextLevel();
        //Nos carga el final o el nivel 2.
    }
}
