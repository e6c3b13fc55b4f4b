/*
 * Shows story panels one at a time, switching on any key press, and loads the next level after the
 * last panel.
 */
using UnityEngine;

public class StoryController : MonoBehaviour
{
    [SerializeField] private GameObject[] stories;
    private int index;

    private void Start()
    {
        stories[index].SetActive(true);
    }

    private void Update()
    {
        if (Input.anyKeyDown)
        {
            LoadNextStory();
        }
    }

    private void LoadNextStory()
    {
        index++;
        // The final panel stays active while the next scene loads.
        if (index >= stories.Length)
        {
            GameController.instance.LoadNextLevel();
        }
        else
        {
            stories[index - 1].SetActive(false);
            stories[index].SetActive(true);
        }
    }
}
