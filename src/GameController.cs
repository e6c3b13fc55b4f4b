/*
 * Persistent singleton that drives scene changes, the game-over screen and saving. Every load goes
 * through SceneTransition, which fades a full-screen image to opaque, loads the scene, saves, and
 * fades back. m_isLoadingLevel blocks new loads until that finishes. Update shows the game-over
 * panel while GameOver is set, shows and records the score in endless mode, and restarts on R.
 * Level, high score and the victory flag are read in Awake and written through SaveSystem.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{
    public static GameController instance;
    [SerializeField] private float m_fadeTime = 1;
    [SerializeField] private Image m_fadeoutImage;
    [SerializeField] private GameObject m_canvas;
    private bool m_fading;
    private float m_initValue;
    private float m_targetValue;
    private float m_fadeStartTime;
    [SerializeField] private TextMeshProUGUI m_scoreUI;
    private bool m_isLoadingLevel;
    public bool GameOver;
    [SerializeField] private GameObject m_gameOver;
    private bool m_inEndlessMode;
    private AudioSource m_audioSource;
    public int currentLevel = 1;
    public float currentHighScore;
    [SerializeField] private GameObject m_endlessButton;
    public bool victory;
    private void Awake()
    {
        if (instance && instance != this)
        {
            Destroy(this.gameObject);
        }
        else
        {
            instance = this;
        }
        // Survives scene loads, so a running fade can continue across the load.
        DontDestroyOnLoad(this.gameObject);
        Load();
        m_audioSource = GetComponent<AudioSource>();
    }

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (GameOver && !m_isLoadingLevel)
        {
            if (m_inEndlessMode)
            {
                m_scoreUI.gameObject.SetActive(true);
                // Records the score before printing it, so Highest Score already includes this
                // run.
                UpdateHighScore(LevelController.instance.CalculateScore());
                m_scoreUI.text = string.Format("Your Score: {0}\n Highest Score: {1}", LevelController.instance.CalculateScore(), currentHighScore);
            }
            m_gameOver.SetActive(true);
            // Outside endless mode, R reloads the current level; m_isLoadingLevel stops repeated
            // presses from starting more loads during the fade.
            if (Input.GetKeyDown(KeyCode.R) && !m_isLoadingLevel && !m_inEndlessMode)
            {
                m_isLoadingLevel = true;
                StartCoroutine(SceneTransition(currentLevel));
            }
            else if (Input.GetKeyDown(KeyCode.R) && m_inEndlessMode)
            {
                LoadEndlessMode();
            }
        }
        else
        {
            m_gameOver.SetActive(false);
            m_scoreUI.gameObject.SetActive(false);
        }

        if (m_fading)
        {
            // Alpha is lerped by elapsed time divided by m_fadeTime; with m_fadeTime 1, 0.5 s into
            // a fade-in gives alpha 0.5. Lerp clamps, so alpha holds at the target afterwards.
            m_fadeoutImage.color = new Color(m_fadeoutImage.color.r, m_fadeoutImage.color.g, m_fadeoutImage.color.b, Mathf.Lerp(m_initValue, m_targetValue, m_fadeStartTime / m_fadeTime));
            m_fadeStartTime += Time.deltaTime;
        }

    }

    public void NewGame()
    {
        if (!m_isLoadingLevel)
        {
            GameOver = false;
            currentLevel = 1;
            m_isLoadingLevel = true;
            StartCoroutine(SceneTransition(currentLevel));
            Save();
        }
    }

    public void Continue()
    {
        if (!m_isLoadingLevel)
        {
            GameOver = false;
            m_isLoadingLevel = true;
            StartCoroutine(SceneTransition(currentLevel));
            Save();
        }
    }

    public void LoadNextLevel()
    {
        if (!m_isLoadingLevel)
        {
            // Scenes are loaded by build index, so the next level is the next index.
            currentLevel++;
            m_isLoadingLevel = true;
            StartCoroutine(SceneTransition(currentLevel));
        }
    }

    private IEnumerator SceneTransition(int index)
    {
        m_canvas.SetActive(true);
        m_fading = true;
        m_initValue = 0;
        m_targetValue = 1;
        m_fadeStartTime = 0;
        yield return new WaitForSeconds(m_fadeTime);
        // The rest of this coroutine keeps running after the load because this object persists.
        SceneManager.LoadScene(index);
        GameOver = false;
        Save();
        // Reverses the fade, from opaque back to clear over the same duration.
        m_fadeStartTime = 0;
        m_initValue = 1;
        m_targetValue = 0;
        yield return new WaitForSeconds(m_fadeTime);
        m_fading = false;
        m_canvas.SetActive(false);
        m_isLoadingLevel = false;
    }

    private void Save()
    {
        SaveSystem.Save(this);
    }

    private void Load()
    {
        SaveData data = SaveSystem.Load();
        // A missing or unparsable save leaves the defaults: level 1, score 0, no victory.
        if (data != null)
        {
            currentLevel = data.level;
            currentHighScore = data.highestScore;
            victory = data.endless;
            if (victory)
            {
                if (SceneManager.GetActiveScene().buildIndex == 0)
                {
                    m_endlessButton.SetActive(true);
                }
            }
        }
    }

    public void UpdateHighScore(float newScore)
    {
        // Keeps only the higher score, but saves either way.
        if (newScore > currentHighScore)
        {
            currentHighScore = newScore;
        }
        SaveSystem.Save(this);
    }

    public void PlayAudioClip(AudioClip audioClip, float volume = 1)
    {
        m_audioSource.PlayOneShot(audioClip, volume);
    }

    public void LoadEndlessMode()
    {
        m_isLoadingLevel = true;
        m_inEndlessMode = true;
        // The endless scene is the last one in the build list.
        StartCoroutine(SceneTransition(SceneManager.sceneCountInBuildSettings - 1));
    }

    public void MainMenu()
    {
        if (m_inEndlessMode)
        {
            m_inEndlessMode = false;
        }
        Time.timeScale = 1;
        m_isLoadingLevel = true;
        StartCoroutine(SceneTransition(0));
    }

    public void Victory()
    {
        // Saving victory keeps the flag that shows the endless button on a later menu start.
        victory = true;
        SaveSystem.Save(this);
        MainMenu();
    }
}
