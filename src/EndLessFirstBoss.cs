/*
 * Variant of Boss with no conversation, no subtitle and no grounded check: the fight starts on the
 * first frame the boss is under 30 units above the player. On defeat the boss frees the camera and
 * removes itself before LevelController continues. Aiming, firing and hit handling repeat the base
 * logic, including the health-scaled fire interval.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EndLessFirstBoss : Boss
{

    /// <summary>
    /// Unlike the base version, ends the camera's boss-fight mode after the three-second wait, then
    /// destroys this boss object before calling Continue.
    /// </summary>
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

    /// <summary>
    /// Same hit handling as Boss: either bullet tag costs one health and plays the Hit trigger.
    /// </summary>
    protected override void OnTriggerEnter2D(Collider2D collision)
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
    protected override void Update()
    {
        if (LevelController.instance.m_player)
        {

            // inBossFight is set directly in this block, so it runs once; m_inConversation plays
            // no part here.
            if (transform.position.y - LevelController.instance.m_player.transform.position.y < 30f && !inBossFight)
            {
                m_healthBar.maxValue = m_health;
                inBossFight = true;
                // With no conversation to wait for, the first shot comes m_attackInterval *
                // m_health / 8 seconds after the trigger frame.
                m_attackTime = Time.time + m_attackInterval * m_health / 8;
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
                    m_attackTime = Time.time + m_attackInterval * m_health / 8;
                }
            }
        }
    }
}
