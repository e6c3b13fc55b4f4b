/*
 * Plays an array of subtitle objects one at a time and advances on any key press.
 * StartConversation shows the first entry and raises m_index to 1. Update then calls
 * LoadNextConversation, which destroys the previous subtitle and shows the next one. When the
 * array runs out it stops and activates an optional end object. m_nextKeyDown throttles input so
 * that only one press per m_keyDownInterval counts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Conversation : MonoBehaviour
{
    [SerializeField] private float m_keyDownInterval = 0.75f;
    [SerializeField] private bool m_startPlay;
    [SerializeField] private Scene1Subtitle[] m_subtitles;
    private int m_index;
    private bool m_inConversation;
    private float m_nextKeyDown;
    [SerializeField] private GameObject m_endGameObject;
    public IEnumerator StartConversation()
    {
        m_nextKeyDown = Time.time + m_keyDownInterval;
        m_inConversation = true;
        if (m_index < m_subtitles.Length)
        {
            StartCoroutine(m_subtitles[m_index].ShowText());
        }
        m_index++;
        // The coroutine finishes only after the last press ends the conversation, so a caller can
        // yield on it.
        yield return new WaitUntil(() => !m_inConversation);
    }

    private void Start()
    {
        if (m_startPlay)
        {
            StartCoroutine(StartConversation());
        }
    }

    private void Update()
    {
        if (Input.anyKeyDown && m_inConversation && Time.time > m_nextKeyDown)
        {
            m_inConversation = LoadNextConversation();
        }
    }

    private bool LoadNextConversation()
    {
        m_nextKeyDown = Time.time + m_keyDownInterval;
        if (m_index < m_subtitles.Length)
        {
            Destroy(m_subtitles[m_index - 1].gameObject);
            StartCoroutine(m_subtitles[m_index].ShowText());
            m_index++;
            return true;
        } else
        {
            if (m_endGameObject)
            {
                m_endGameObject.SetActive(true);
            }
            return false;
        }

    }
}
