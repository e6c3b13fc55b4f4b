/*
 * Types a fixed scene subtitle into a UI Text on the assigned object, one more character every
 * step, in a coroutine started by Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Scene2Subtitle : MonoBehaviour
{
    public GameObject textBox;
    private string scene2Subtitle = "Looks like I lost my Memories, but no matter what, I have to escape from this building!";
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
        for (int Index = 1; Index <= scene2Subtitle.Length; Index++)
        {
            // Index goes from 1 to the string's length, so the final step leaves the whole
            // sentence displayed; textBox needs a Text component.
            textBox.GetComponent<Text>().text = scene2Subtitle.Substring(0, Index);
            yield return new WaitForSeconds(time);
        }


    }



}
