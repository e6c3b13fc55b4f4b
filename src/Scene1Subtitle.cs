/*
 * Types a configurable line into a TextMeshPro label after an initial pause, one character per
 * step, and can destroy its own object after a further delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Scene1Subtitle : MonoBehaviour
{
    public TextMeshProUGUI textBox;
    public string scene1Subtitle = "Where am I? And… who am I?";
    public float time = 0.1f;
    public bool startPlay = true;
    public float m_startPause;

    public bool destroy;
    public float m_destroyTime;

    private void Start()
    {
        // When startPlay is false, nothing types until another component starts the public
        // ShowText coroutine.
        if (startPlay)
        {
            StartCoroutine(ShowText());
        }
        
    }

    public IEnumerator ShowText()
    {
        yield return new WaitForSeconds(m_startPause);
        // Resets the public delay field to 0.1 s, so any inspector value is replaced before typing
        // begins.
        time = 0.1f;
        for (int Index = 1; Index <= scene1Subtitle.Length; Index++)
        {

            textBox.text = scene1Subtitle.Substring(0, Index);
            yield return new WaitForSeconds(time);

        }
        // Self-destruction waits m_destroyTime after the full line has been shown.
        if (destroy)
        {
            yield return new WaitForSeconds(m_destroyTime);
            Destroy(gameObject);
        }
    }



}
