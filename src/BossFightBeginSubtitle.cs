/*
 * Types a fixed subtitle into a UI Text on the assigned object, one character at a time, in a
 * coroutine started as soon as the component starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class BossFightBeginSubtitle : MonoBehaviour
{
    public GameObject textBox;
    private string bossFightBeginSubtitle = "Let’s be patient and dodge those bullets first…";
    private float time = 0.1f;

    private void Start()
    {
        StartCoroutine(ShowText());
    }


    /// <summary>
    /// Types the line one character every 0.1 s, from Start.
    /// </summary>
    IEnumerator ShowText()
    {
        time = 0.1f;
        for (int Index = 1; Index <= bossFightBeginSubtitle.Length; Index++)
        {
            // Index runs from 1 to Length, so the first step shows one character and the last
            // shows the whole line; textBox must carry a Text component.
            textBox.GetComponent<Text>().text = bossFightBeginSubtitle.Substring(0, Index);
            yield return new WaitForSeconds(time);
        }


    }



}
