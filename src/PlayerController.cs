/*
 * Drives a 2D side-view player, with input and physics bridged by a few flags and timers.
 * FixedUpdate decides whether the body is grounded, and Update reads that result to allow jumps.
 * Update then writes the body's velocity every frame from Move, Jump and a scroller speed that
 * platforms set. It also handles a cooldown teleport upward on the F key, with reduced gravity for
 * a while afterwards, and firing once a weapon pickup has set canFire. Death by tagged contact or
 * by the public Death call freezes the body and destroys the object after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour
{
    private Rigidbody2D m_rb;

    private bool enabledMovement = true;

    [SerializeField] private float speed;
    [SerializeField] private float airControlRatio;

    [Header("Collision")]
    [SerializeField] private Transform[] m_GroundChecks; // Positions marking where to check if the player is grounded.
    [SerializeField] private float m_GroundedRadius = .1f;

    [SerializeField] private LayerMask m_Ground;
    [SerializeField] private bool m_Grounded;            // Whether or not the player is grounded.

    private bool enabledJump = true;

    [Header("Jump")]
    [SerializeField] private float m_JumpOffSpeed;
    [SerializeField] private float m_JumpHeightRatio;
    [SerializeField] private bool m_HighJump = true;
    [SerializeField] private bool isJumping;
    [SerializeField] private AudioClip m_jumpSoundEffect;
    [SerializeField] private float jumpPause;
    [SerializeField] private AudioClip m_landSoundEffect;
    [SerializeField] private float m_landVolume = 0.5f;

    private Animator m_animator;
    private SpriteRenderer m_sr;

    private bool FlipX = true;

    [Header("Bouncer")]
    [SerializeField] private float m_XBounceRatio;
    [SerializeField] private float m_YBounceRatio;

    [Header("Flash")]
    [SerializeField] private AudioClip m_flashSoundEffect;
    [SerializeField] private float m_flashVolume = 0.5f;

    private float gameWidth;
    /// <summary>
    /// Time at which the flash becomes usable again.
    /// </summary>
    private float flashTime;
    [SerializeField] private GameObject m_flashIndicator;
    private GameObject m_flashIndicatorObject;
    [SerializeField] private float flashCD = 5f;
    [SerializeField] private float flashDistance = 5f;
    [SerializeField] private float lowGraTime = 1f;
    /// <summary>
    /// Time at which the reduced post-flash gravity is restored to the normal value.
    /// </summary>
    private float regGraTime;
    [SerializeField] private Image m_flashCooldown;

    [SerializeField] private float scrollerSpeed;

    private float gravityScale;

    public bool canFire;

    [SerializeField] private GameObject m_cannon;
    [SerializeField] private GameObject bullet;
    [SerializeField] private float m_bulletSpeed;
    [SerializeField] private float m_attackInterval;
    /// <summary>
    /// Earliest time at which the next shot may be fired.
    /// </summary>
    private float m_attackTime;

    [SerializeField] private AudioClip m_deathSoundEffect;
    [SerializeField] private float m_deathTime;

    [SerializeField] private float m_wakeupTime;
    /// <summary>
    /// Setting the timers to the current time makes the flash usable and lets the ground check run
    /// from the first frame; LevelController.instance must already exist here.
    /// </summary>
    private void Awake()
    {
        m_rb = GetComponent<Rigidbody2D>();

        m_sr = GetComponentInChildren<SpriteRenderer>();
        m_animator = GetComponentInChildren<Animator>();

        jumpPause = Time.time;
        flashTime = Time.time;
        regGraTime = Time.time;
        gameWidth = LevelController.instance.gameWidth;
    }

    private void Start()
    {
        // Stores the body's starting gravity as the normal value that Update restores after a
        // flash.
        gravityScale = m_rb.gravityScale;
    }

    private void FixedUpdate()
    {
        // Grounded is cleared every physics step, so it stays true only while a check below keeps
        // confirming contact.
        m_Grounded = false;
        m_animator.SetBool("Grounded", m_Grounded);

        // During the 0.1 s after a jump, and while rising, no ground check runs, so the jump is
        // not cancelled by the ground it leaves. Together with the -0.1 test below, only near-zero
        // vertical speed counts as landing.
        if (Time.time > jumpPause && m_rb.velocity.y < 0.1f)
        {
            foreach (Transform groundCheck in m_GroundChecks)
            {
                // The player is grounded if a circle around the groundcheck position overlaps anything designated as ground
                Collider2D[] colliders = Physics2D.OverlapCircleAll(groundCheck.position, m_GroundedRadius, m_Ground);

                for (int i = 0; i < colliders.Length; i++)
                {
                    if (colliders[i].gameObject != gameObject && m_rb.velocity.y > -0.1f)
                    {
                        // The landing sound plays only when the grounding ends a jump, not on
                        // every step spent standing.
                        if (isJumping)
                        {
                            GameController.instance.PlayAudioClip(m_landSoundEffect, m_landVolume);
                        }

                        m_Grounded = true;
                        m_HighJump = true;
                        isJumping = false;
                        m_animator.SetBool("Grounded", m_Grounded);
                        // This break ends only the collider loop; the remaining ground-check
                        // points are still tested, but isJumping is already false, so the sound
                        // does not repeat.
                        break;
                    }
                }
            }
        }
    }

    protected virtual void Update()
    {
        if (canFire)
        {
            m_cannon.SetActive(true);
        }

        // With movement disabled, the previous horizontal velocity is halved each frame, so the
        // drift dies out.
        float groundVelocity = m_rb.velocity.x / 2;
        // With jumping disabled, vertical velocity is written as 0 every frame.
        float vVelocity = 0;

        if (enabledMovement)
        {
            groundVelocity = Move();
        }

        if (enabledJump)
        {
            vVelocity += Jump();
        }

        // Velocity is replaced each frame rather than added to, so the platform scroll speed is
        // layered on top of player input here.
        m_rb.velocity = new Vector2(groundVelocity + scrollerSpeed, vVelocity);

        m_animator.SetFloat("Horizontal Speed", Mathf.Abs(groundVelocity));
        m_animator.SetFloat("Vertical Speed", m_rb.velocity.y);

        // The animator's "Cold Down" flag is true while the flash is ready to use.
        if (Time.time >= flashTime)
        {
            m_animator.SetBool("Cold Down", true);
        }
        else
        {
            m_animator.SetBool("Cold Down", false);
        }


        if (Input.GetKeyDown(KeyCode.F) && Time.time >= flashTime)
        {
            // Holding F shows an indicator as a child placed flashDistance above the player, where
            // the teleport will land.
            m_flashIndicatorObject = Instantiate(m_flashIndicator, transform);
            m_flashIndicatorObject.transform.localPosition = new Vector3(0, flashDistance, 0);
        }

        if (Input.GetKeyUp(KeyCode.F) && Time.time >= flashTime && !dead)
        {
            // On release, the player and camera move up by the same amount. Velocity is zeroed and
            // gravity quartered until regGraTime, which starts the cooldown and lets the player
            // hang briefly after the jump.
            m_rb.velocity = Vector3.zero;
            m_rb.gravityScale = gravityScale/4;
            transform.position += new Vector3(0, flashDistance, 0);
            CameraController.instance.gameObject.transform.position += new Vector3(0, flashDistance, 0);
            flashTime = Time.time + flashCD;
            regGraTime = Time.time + lowGraTime;
            isJumping = false;
            GameController.instance.PlayAudioClip(m_flashSoundEffect, m_flashVolume);
            Destroy(m_flashIndicatorObject);
        }

        if (flashTime > Time.time)
        {
            // Fill is the fraction of the cooldown that has passed; for example, with flashCD 5
            // and 2 s left, it is 1 - 2/5 = 0.6.
            m_flashCooldown.fillAmount = 1 - (flashTime - Time.time)/ flashCD;
        }

        if (canFire)
        {
            if(Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.UpArrow))
            {
                if(Time.time >= m_attackTime)
                {
                    Fire();
                }
            }
        }

        // Gravity is put back once the low-gravity window ends; the inequality test keeps this to
        // a single write.
        if(Time.time >= regGraTime && m_rb.gravityScale!=gravityScale)
        {
            m_rb.gravityScale = gravityScale;
        }
    }

    private float Move()
    {
        float move = Input.GetAxis("Horizontal");

        // Facing changes only when input points the other way, so sprite flipX ends up true after
        // leftward input and false after rightward; zero input keeps the last facing.
        if ((move > 0 && FlipX) || (move < 0 && !FlipX))
        {
            FlipX = !FlipX;
            m_sr.flipX = FlipX;
        }

        return move * speed;
    }

    protected virtual float Jump()
    {
        float _vSpeed = 0;

        // Jumping needs the grounded state from the last FixedUpdate; jumpPause then holds off
        // regrounding for 0.1 s.
        if (Input.GetButtonDown("Jump") && m_Grounded)
        {
            _vSpeed = m_JumpOffSpeed * m_JumpHeightRatio;

            m_Grounded = false;
            isJumping = true;
            jumpPause = Time.time + 0.1f;
            if (m_jumpSoundEffect)
            {
                GameController.instance.PlayAudioClip(m_jumpSoundEffect, 1f);
            }
            m_animator.SetBool("Grounded", false);
        }
        else
        {
            _vSpeed = m_rb.velocity.y;
            // Releasing Jump while rising cuts the upward speed to 60% on every frame; for
            // example, 10 becomes 6 and then 3.6, which gives short hops on a tap.
            if (_vSpeed > 0 && !Input.GetButton("Jump") && m_HighJump)
            {
                _vSpeed = 0.6f * _vSpeed;
            }
        }

        return _vSpeed;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // The dead flag stops a second contact from replaying the sound or resetting the destroy
        // timer.
        if ((collision.collider.CompareTag("Enemy") || collision.collider.CompareTag("Bullet")) && !dead)
        {
            if (m_deathSoundEffect)
            {
                GameController.instance.PlayAudioClip(m_deathSoundEffect, 1f);
            }

            m_animator.SetBool("Death", true);

            enabledJump = false;
            enabledMovement = false;

            // A static body stops all physics motion while the death animation plays until
            // destruction.
            m_rb.bodyType = RigidbodyType2D.Static;
            Destroy(gameObject,m_deathTime);
            dead = true;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.CompareTag("Enemy") ||  collision.CompareTag("Bullet"))
        {
            Death();
        }
        if (collision.CompareTag("Weapon"))
        {
            Destroy(collision.gameObject);
            // Picking up a weapon consumes it and enables firing, but the first shot must still
            // wait one attack interval.
            canFire = true;
            m_attackTime = Time.time + m_attackInterval;
        }
    }

    private bool dead = false;
    public void Death()
    {
        if (!dead)
        {
            if (m_deathSoundEffect)
            {
                GameController.instance.PlayAudioClip(m_deathSoundEffect, 1f);
            }
            
            m_animator.SetBool("Death", true);

            enabledJump = false;
            enabledMovement = false;

            m_rb.bodyType = RigidbodyType2D.Static;
            Destroy(gameObject, m_deathTime);

            dead = true;
        }
    }

    private void Fire()
    {
        // Bullets spawn one unit above the player, travel straight up and are removed after 5 s;
        // the prefab must carry a Bullet component.
        GameObject bulletClone = Instantiate(bullet, transform.position + new Vector3(0, 1f, 0), Quaternion.identity);
        Destroy(bulletClone, 5f);
        bulletClone.GetComponent<Bullet>().SetVelocity(new Vector3(0,1f,0) * m_bulletSpeed);
        m_attackTime = Time.time + m_attackInterval;
    }

    public void SetScrollerSpeed(float speed)
    {
        scrollerSpeed = speed;
    }

    /// <summary>
    /// Callers must run this through StartCoroutine; it locks movement and jumping for m_wakeupTime
    /// while the wake-up animation plays.
    /// </summary>
    public IEnumerator WakeUp()
    {
        m_animator.SetTrigger("Wakeup");
        enabledJump = false;
        enabledMovement = false;
        yield return new WaitForSeconds(m_wakeupTime);
        enabledJump = true;
        enabledMovement = true;
    }

    public void EnableMovement()
    {
        enabledJump = true;
        enabledMovement = true;
    }

    public void DisableMovement()
    {
        enabledJump = false;
        enabledMovement = false;
    }

    /// <summary>
    /// Returns the result of the last physics step, or false right after a jump press.
    /// </summary>
    public bool Grounded()
    {
        return m_Grounded;
    }
}
