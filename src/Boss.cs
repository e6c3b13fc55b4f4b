/*
 * Runs a boss fight that begins when the boss is less than 35 units above the grounded player. An
 * optional conversation plays with the player frozen, and then each frame the cannons turn toward
 * the player while bullets fire on a timer from the fire points in turn. Bullet hits lower health
 * and refresh the bar. At zero health the defeat sequence removes the boss's bullets, plays a
 * subtitle and the destroy animation, and after three seconds tells LevelController to continue.
 * m_inConversation, inBossFight and destroyed gate these phases in order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Boss : MonoBehaviour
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
    [SerializeField]
    Scene1Subtitle defeatSubtitle;
    [SerializeField]
    Conversation m_conversation;
    /// <summary>
    /// Set on the trigger frame so the start block runs only once, even though inBossFight stays
    /// false while BossStart waits for the conversation.
    /// </summary>
    bool m_inConversation;

    protected int m_currentCannon;
    protected float m_attackTime;
    protected bool inBossFight;
    protected bool destroyed;
    /// <summary>
    /// Every bullet this boss fires, kept so BossDefeated can destroy them.
    /// </summary>
    protected List<GameObject> bullets = new List<GameObject>();


    [SerializeField]
    protected Slider m_healthBar;

    protected Animator m_animator;

    private void Awake() => m_animator = GetComponent<Animator>();
    protected virtual void Update()
    {
        if (LevelController.instance.m_player)
        {

            if (transform.position.y - LevelController.instance.m_player.transform.position.y < 35f && !inBossFight && !m_inConversation && LevelController.instance.player.Grounded())
            {
                m_inConversation = true;
                m_healthBar.maxValue = m_health;
                StartCoroutine(BossStart());
                CameraController.instance.inBossFight = true;
                // The camera is sent to m_cameraOffset above the boss's height, at z -10.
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
                    // m_currentCannon modulo the fire point count takes the points in turn: with
                    // two points, shots alternate 0, 1, 0, 1.
                    var bulletClone = Instantiate(m_bullet, m_fireTransforms[m_currentCannon % m_fireTransforms.Length].position, Quaternion.identity);
                    bullets.Add(bulletClone);
                    Vector2 bulletDir = (LevelController.instance.m_player.transform.position - m_fireTransforms[m_currentCannon % m_fireTransforms.Length].position).normalized;
                    bulletClone.GetComponent<Bullet>().SetVelocity(bulletDir * m_bulletSpeed);
                    m_currentCannon++;
                    // The wait scales with remaining health, so fire speeds up as the boss is
                    // hurt: interval 2 at health 8 gives 2 seconds, and at health 4 gives 1
                    // second.
                    m_attackTime = Time.time + m_attackInterval * m_health / 8;
                }
            }
        }
    }
    protected virtual void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Bullet") || collision.CompareTag("Player Bullet"))
        {
            m_health--;
            m_animator.SetTrigger("Hit");
            Destroy(collision.gameObject);
        }
        // Runs on every trigger contact, tagged or not, so the bar shows current health.
        m_healthBar.value = m_health;
        // destroyed is set inside BossDefeated before its first yield, and StartCoroutine runs to
        // that point at once, so later hits cannot start a second defeat sequence.
        if (m_health <= 0 && !destroyed)
            StartCoroutine(BossDefeated());
    }

    /// <summary>
    /// Freezes the player until the conversation, if any, ends; without one the fight begins on the
    /// same frame.
    /// </summary>
    protected virtual IEnumerator BossStart()
    {
        LevelController.instance.player.DisableMovement();
        if (m_conversation)
            yield return m_conversation.StartConversation();
        inBossFight = true;
        LevelController.instance.player.EnableMovement();
        // The first shot is timed from the end of the conversation, using the same health-scaled
        // interval as later shots.
        m_attackTime = Time.time + m_attackInterval * m_health / 8;
        //Nos coloca en la fase inicial del boss.
    }
    protected virtual IEnumerator BossDefeated()
    {
        foreach (GameObject g in bullets)
        {
            Destroy(g);
        }
        // The subtitle runs as its own coroutine, alongside the three-second wait below.
        StartCoroutine(defeatSubtitle.ShowText());

        m_healthBar.gameObject.SetActive(false);
        destroyed = true;
        m_animator.SetBool("Destroy", true);
        yield return new WaitForSeconds(3);
        LevelController.instance.Continue();
        //Carga el final o el siguiente nivel.
    }
}
