/*
 * Types a fixed warning line into a UI Text on the assigned object, one character per step,
 * starting as soon as the component starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Scene3Subtitle : MonoBehaviour
{
    public GameObject textBox;
    private string scene3Subtitle = "Now I got to jump faster, those spikes look deadly!";
    private float time = 0.1f;

    private void Start()
    {
        StartCoroutine(ShowText());
    }


    /// <summary>
    /// Reveals one more character every 0.1 s, from Start.
    /// </summary>
    IEnumerator ShowText()
    {
        time = 0.1f;
        for (int Index = 1; Index <= scene3Subtitle.Length; Index++)
        {
            // Each step writes the prefix of length Index, so the full sentence stays on screen
            // after the last step.
            textBox.GetComponent<Text>().text = scene3Subtitle.Substring(0, Index);
            yield return new WaitForSeconds(time);
        }


    }



}
