/*
 * Variant of SecondBoss that starts its fight as soon as the boss is under m_triggerDistance above
 * the player, with no conversation, grounded check or player freeze. On defeat it frees the
 * camera, destroys itself and calls LevelController.Continue instead of loading the next level. In
 * between, it follows the inherited movement pattern and fires timed lasers at the player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EndlessSecondBoss : SecondBoss
{

    protected override IEnumerator BossDefeated()
    {
        foreach (GameObject g in bullets)
        {
            Destroy(g);
        }
        m_healthBar.gameObject.SetActive(false);
        destroyed = true;
        m_animator.SetBool("Destroy", true);
        yield return new WaitForSeconds(3);
        CameraController.instance.inBossFight = false;
        Destroy(gameObject);
        LevelController.instance.Continue();
        //Carga el final o el siguiente nivel.
    }

    protected override void Update()
    {
        if (m_isMoving)
            this.transform.Translate(m_movement * Time.deltaTime);
        if (LevelController.instance.m_player)
        {

            if (transform.position.y - LevelController.instance.m_player.transform.position.y < m_triggerDistance && !inBossFight)
            {
                m_healthBar.maxValue = m_health;
                StartCoroutine(BossStart());
                CameraController.instance.inBossFight = true;
                CameraController.instance.moveTo = new Vector3(0, transform.position.y - m_cameraDisplace, -10);
                LevelController.instance.BossFight();
            }

            if (inBossFight && !destroyed && Time.time >= m_attackTime)
            {
                var laserClone = Instantiate(m_bullet, m_fireTransforms[m_currentCannon % m_fireTransforms.Length].position, Quaternion.identity);
                bullets.Add(laserClone);
                Vector2 bulletDir = (LevelController.instance.m_player.transform.position - m_fireTransforms[m_currentCannon % m_fireTransforms.Length].position).normalized;
                float angle = Mathf.Atan2(bulletDir.y, bulletDir.x) * Mathf.Rad2Deg;
                // Rotating by the aim angle less 90 degrees points the laser's local up axis along
                // bulletDir; aiming straight right gives a z rotation of -90.
                laserClone.transform.rotation = Quaternion.Euler(0, 0, angle - 90);
                laserClone.GetComponent<Laser>().direction = bulletDir;
                // Each laser is removed after laserLifeTime seconds if defeat does not clear it
                // first.
                Destroy(laserClone, laserLifeTime);
                m_currentCannon++;
                // The schedule advances from the previous shot time rather than the current time,
                // so after a slow frame the boss fires once per frame until it catches up.
                m_attackTime += m_attackInterval;
            }
        }
    }

    /// <summary>
    /// inBossFight is set before the first yield, so Update sees it on the next frame and does not
    /// call BossStart again.
    /// </summary>
    protected override IEnumerator BossStart()
    {
        inBossFight = true;
        m_attackTime = Time.time + m_attackInterval * m_health / 8;
        m_isMoving = true;
        NextMove();
        yield return new WaitForSeconds(0.1f);
    }
}
