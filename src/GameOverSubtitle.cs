/*
 * Types a fixed game-over line into a UI Text on the assigned object, one more character per step,
 * in a coroutine started by Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GameOverSubtitle : MonoBehaviour
{
    public GameObject textBox;
    private string gameOverSubtitle = "So…close";
    private float time = 0.1f;

    private void Start()
    {
        StartCoroutine(ShowText());
    }


    /// <summary>
    /// Types "So…close" one character every 0.1 s, from Start.
    /// </summary>
    IEnumerator ShowText()
    {
        time = 0.1f;
        for (int Index = 1; Index <= gameOverSubtitle.Length; Index++)
        {
            // Substring(0, Index) grows from one character to the full line; the Text component is
            // looked up again on every step.
            textBox.GetComponent<Text>().text = gameOverSubtitle.Substring(0, Index);
            yield return new WaitForSeconds(time);
        }


    }



}
