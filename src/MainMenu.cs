/*
 * Menu buttons that forward new game, continue and endless mode to GameController, quit the
 * application, and swap the menu image between two sprites; the endless button is shown once
 * GameController reports a victory.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    public Sprite background1;
    public Sprite background2;
    public Image background;
    [SerializeField]
    private GameObject m_endlessButton;

    private void Start()
    {
        // Replaces any Image assigned in the Inspector with this object's own Image.
        background = GetComponent<Image>();
    }

    public void PlayGame()
    {
        NewGame();
    }

    public void ExitGame()
    {
        Debug.Log("EXIT GAME!");
        Application.Quit();
    }

    public void ChangeBackground()
    {
        background.sprite = background.sprite == background1 ? background2 : background1;
    }
    public void NewGame() => GameController.instance.NewGame();
    public void Continue() => GameController.instance.Continue();
    public void Endless() => GameController.instance.LoadEndlessMode();

    public void Update()
    {
        if (GameController.instance.victory)
            m_endlessButton.SetActive(true);
    }
}
