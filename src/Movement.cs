/*
 * Serializable record of an x and y offset paired with a time value.
 */
using UnityEngine;

[System.Serializable]
public class Movement
{
    public float x;
    public float y;
    public float time;
}
