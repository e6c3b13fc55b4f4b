/*
 * Toggles a pause menu with P or Escape and freezes game time while it is open; also sets the
 * master mixer volume and forwards main menu and victory actions to GameController.
 */
using UnityEngine;
using UnityEngine.Audio;

public class MenuScript : MonoBehaviour
{
    public GameObject pauseMenu;
    public AudioMixer audioMixer;
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.P) || Input.GetKeyDown(KeyCode.Escape))
        {
            if (pauseMenu.activeSelf)
                ResumeButton();
            else
                PauseMenu();
        }
    }

    public void PauseMenu()
    {
        pauseMenu.SetActive(true);
        // A time scale of 0 halts deltaTime-based movement and physics until ResumeButton restores
        // 1.
        Time.timeScale = 0f;
    }

    public void ResumeButton()
    {
        pauseMenu.SetActive(false);
        Time.timeScale = 1f;
    }

    public void SetVolume(float value)
    {
        audioMixer.SetFloat("MasterAudio", value);
    }

    public void MainMenu() => GameController.instance.MainMenu();

    public void Victory() => GameController.instance.Victory();
}
