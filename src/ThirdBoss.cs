/*
 * Runs a boss fight that starts when the boss is under 36 units above the grounded player and any
 * start conversation has ended. During the fight the cannons track the player, bullets fire from
 * the fire points in turn on one timer, and lasers fire on a separate three-second schedule. The
 * boss also slides sideways following the player's own horizontal input, with the direction
 * flipped every m_invertInterval seconds. Any bullet hit costs one health. At zero health the boss
 * clears its projectiles, plays its destroy animation and the defeat conversation or a
 * three-second wait, then tells LevelController to continue.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ThirdBoss : MonoBehaviour
{
    [SerializeField]
    protected int m_health;
    [SerializeField]
    protected GameObject m_bullet;
    [SerializeField]
    protected Transform[] m_fireTransforms;
    [SerializeField]
    protected Transform[] m_cannons;
    [SerializeField]
    protected float m_bulletSpeed;
    [SerializeField]
    protected float m_attackInterval;
    [SerializeField]
    protected Vector3 m_cameraOffset;

    protected List<GameObject> bullets = new List<GameObject>();


    protected int m_currentCannon;
    /// <summary>
    /// Turn counter for lasers, separate from m_currentCannon so bullets and lasers cycle the fire
    /// points independently.
    /// </summary>
    protected int m_currentLaser;
    protected float m_attackTime;
    protected bool inBossFight;
    protected bool destroyed;


    /// <summary>
    /// Fixed at 3 seconds and not exposed in the Inspector.
    /// </summary>
    protected float m_laserAttackInterval = 3;
    protected float m_laserAttackTime;
    [SerializeField]
    protected GameObject m_laser;

    bool m_inConversation;

    [SerializeField]
    protected Slider m_healthBar;

    protected Animator m_animator;
    protected Rigidbody2D m_rb;
    [SerializeField]
    float speed;

    [SerializeField]
    Conversation m_startConversation;
    [SerializeField]
    Conversation m_defeatConversation;
    bool m_invertMovement;
    [SerializeField]
    float m_invertInterval;
    float m_nextInvert;
    [SerializeField]
    protected float laserLifeTime;

    private void Awake()
    {
        m_animator = GetComponent<Animator>();
        m_rb = GetComponent<Rigidbody2D>();
        // Starting the flip timer at the Awake time makes the first fight frame flip
        // m_invertMovement to true, so the boss begins moving against the player's input.
        m_nextInvert = Time.time;
    }
    protected virtual void Update()
    {
        if (LevelController.instance.m_player)
        {

            if (transform.position.y - LevelController.instance.m_player.transform.position.y < 36 && !m_inConversation && !inBossFight && LevelController.instance.player.Grounded())
            {
                m_inConversation = true;
                m_healthBar.maxValue = m_health;
                StartCoroutine(BossStart());
                CameraController.instance.inBossFight = true;
                CameraController.instance.moveTo = m_cameraOffset + new Vector3(0, transform.position.y, -10);
                LevelController.instance.BossFight();
            }

            if (inBossFight && !destroyed)
            {

                foreach (Transform t in m_cannons)
                {
                    Vector2 direction = (LevelController.instance.m_player.transform.position - t.transform.position).normalized;
                    float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
                    t.transform.rotation = Quaternion.Euler(0, 0, angle);
                }

                if (Time.time >= m_attackTime)
                {
                    var bulletClone = Instantiate(m_bullet, m_fireTransforms[m_currentCannon % m_fireTransforms.Length].position, Quaternion.identity);
                    bullets.Add(bulletClone);
                    Vector2 bulletDir = (LevelController.instance.m_player.transform.position - m_fireTransforms[m_currentCannon % m_fireTransforms.Length].position).normalized;
                    bulletClone.GetComponent<Bullet>().SetVelocity(bulletDir * m_bulletSpeed);
                    m_currentCannon++;
                    // Unlike Boss, the bullet interval does not scale with health, and each shot
                    // is timed from the current frame.
                    m_attackTime = Time.time + m_attackInterval;
                }

                if (Time.time >= m_laserAttackTime)
                {
                    var laserClone = Instantiate(m_laser, m_fireTransforms[m_currentLaser % m_fireTransforms.Length].position, Quaternion.identity);
                    bullets.Add(laserClone);
                    Vector2 bulletDir = (LevelController.instance.m_player.transform.position - m_fireTransforms[m_currentLaser % m_fireTransforms.Length].position).normalized;
                    float angle = Mathf.Atan2(bulletDir.y, bulletDir.x) * Mathf.Rad2Deg;
                    laserClone.transform.rotation = Quaternion.Euler(0, 0, angle - 90);
                    laserClone.GetComponent<Laser>().direction = bulletDir;
                    Destroy(laserClone, laserLifeTime);
                    m_currentLaser++;
                    // The laser schedule advances from its previous time, so lasers keep a steady
                    // three-second rate and any missed ones fire one per frame to catch up.
                    m_laserAttackTime += m_laserAttackInterval;
                }

                if (Time.time > m_nextInvert)
                {
                    m_nextInvert = Time.time + m_invertInterval;
                    m_invertMovement = !m_invertMovement;
                }

                float dir = Move();

                // Only horizontal velocity comes from input; vertical velocity is set to zero
                // every frame of the fight.
                m_rb.velocity = new Vector2(dir, 0);
            }
        }
    }

    protected virtual IEnumerator BossStart()
    {
        LevelController.instance.player.DisableMovement();
        if (m_startConversation)
            yield return m_startConversation.StartConversation();
        inBossFight = true;
        LevelController.instance.player.EnableMovement();
        m_attackTime = Time.time + m_attackInterval * m_health / 8;
        //Nos coloca en la fase inicial del boss.
        inBossFight = true;
        // These later assignments replace the health-scaled time set above, so the first bullet
        // comes m_attackInterval seconds after the conversation and the first laser three seconds
        // after it.
        m_attackTime = Time.time + m_attackInterval;
        m_laserAttackTime = Time.time + m_laserAttackInterval;
    }
    /// <summary>
    /// Returns the player's horizontal input times speed, negated while m_invertMovement is set:
    /// full right input with speed 5 gives 5, or -5 when inverted.
    /// </summary>
    protected float Move()
    {
        float dir;
        if (m_invertMovement)
        {
            dir = -Input.GetAxis("Horizontal");
        }
        else
        {
            dir = Input.GetAxis("Horizontal");
        }
        return dir * speed;
    }
    /// <summary>
    /// Either bullet tag costs one health and plays the Hit animation; the bar refresh and defeat
    /// check run on every contact, and destroyed, set before BossDefeated's first yield, stops a
    /// second defeat sequence.
    /// </summary>
    protected virtual void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Bullet") || collision.CompareTag("Player Bullet"))
        {
            m_health--;
            m_animator.SetTrigger("Hit");
            Destroy(collision.gameObject);
        }
        m_healthBar.value = m_health;
        if (m_health <= 0 && !destroyed)
            StartCoroutine(BossDefeated());
    }

    protected virtual IEnumerator BossDefeated()
    {
        // The bullets list holds both bullets and lasers, so all of them are removed here.
        foreach (GameObject g in bullets)
        {
            Destroy(g);
        }
        m_healthBar.gameObject.SetActive(false);
        destroyed = true;
        m_animator.SetBool("Destroy", true);
        if (m_defeatConversation)
            yield return m_defeatConversation.StartConversation();
        else
            yield return new WaitForSeconds(3);
        LevelController.instance.Continue();
        //Carga el final o el siguiente nivel.
    }
}
