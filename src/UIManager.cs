/*
 * Drives the in-game UI: pause and resume, the game-over screen with best score, a music mute
 * toggle and a revive flow, and asks SDKManager for ads at startup, on pause, on game over and on
 * a revive click. Gameplay is frozen and resumed through Time.timeScale. State that must outlive a
 * scene reload lives in statics (revive count, revived flag) and in the PlayerPrefs key "fen",
 * which holds the score carried over from before a revive.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public class UIManager : MonoBehaviour
{
    public GameObject fuhuoPanel;
    public bool jili;
    public bool jili2;

    /// <summary>
    /// Singleton set by the first Awake; any later copy destroys its own GameObject.
    /// </summary>
    public static UIManager Instance;
    /// <summary>
    /// Static so it survives the reload in Fuhuo; only ReStartGame resets it to 0.
    /// </summary>
    public static int fuhuoNum;
    public static bool revived;

    public GameObject fuhuoBtn;
    public GameObject flash;
    public GameObject gameOverMenu;
    public GameObject scoreInGame;
    public GameObject pauseBtn;
    public GameObject pauseMenu;
    public GameObject topMenu;
    public Image musicBtn;
    public Sprite musicOn;
    public Sprite musicOff;
    public Text scoreTextInGame;
    public Text scoreTextInGameOver;
    public Text bestScoreText;
    public AudioSource bgMusic, hit, jump;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != null)
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        SDKManager.GetInstance().AdShowRequest_Unity(
            (int)AdvertisingType.Banner,
            (int)ButtonType.UnUse);

        CheckMusicState();
    }

    void Update()
    {
        // Re-reads PlayerPrefs every frame so the button sprite and mute state follow the stored
        // setting.
        CheckMusicState();
    }


    private void CheckMusicState()
    {
        // A missing key defaults to 1, so music starts on.
        if (PlayerPrefs.GetInt(Constant.MUSIC_STATE, 1) == 1)
        {
            musicBtn.sprite = musicOn;
            bgMusic.mute = false;
        }
        else
        {
            musicBtn.sprite = musicOff;
            bgMusic.mute = true;
        }
    }

    public void Over(float score)
    {
        // Every way out of this screen sets timeScale back to 1.
        Time.timeScale = 0f;
        scoreInGame.SetActive(false);
        pauseBtn.SetActive(false);

        // Adds the score carried from before a revive, e.g. 30 carried plus 12 this run shows 42.
        score += PlayerPrefs.GetInt("fen");
        scoreTextInGameOver.text = score.ToString();
        float bestScore = PlayerPrefs.GetFloat(Constant.BEST_SCORE, 0);

        if (bestScore < score)
        {
            PlayerPrefs.SetFloat(Constant.BEST_SCORE, score);
            bestScoreText.text = score.ToString();
        }
        else
        {
            bestScoreText.text = bestScore.ToString();
        }


        fuhuoBtn.SetActive(true);
        fuhuoPanel.SetActive(true);
        // The offer stays while fuhuoNum is 0 to 5, so a run gets at most six revives before the
        // panel and button are hidden.
        if (fuhuoNum > 5)
        { fuhuoPanel.SetActive(false); fuhuoBtn.SetActive(false); }
        gameOverMenu.SetActive(true);
        topMenu.SetActive(true);


        SDKManager.GetInstance().AdShowRequest_Unity((int)AdvertisingType.Image, 11);
    }

    public void BackBtn_Onclick()//menu
    {
        Time.timeScale = 1;
        SceneManager.LoadScene("Menu");
    }

    public void MusicBtn_Onclick()
    {
        // Decides from the current sprite, which CheckMusicState keeps in step with PlayerPrefs.
        if (musicBtn.sprite == musicOn)
        {
            musicBtn.sprite = musicOff;
            PlayerPrefs.SetInt(Constant.MUSIC_STATE, 0);
            bgMusic.mute = true;
        }
        else
        {
            musicBtn.sprite = musicOn;
            PlayerPrefs.SetInt(Constant.MUSIC_STATE, 1);
            bgMusic.mute = false;
        }
    }

    public void RestartBtn_Onclick()
    {
        ReStartGame();
    }

    public void ReStartGame()
    {
        revived = false;
        Time.timeScale = 1;
        SceneManager.LoadScene("Play");
        // The scene finishes loading later, so these lines still run and a fresh run starts from
        // zero.
        PlayerPrefs.SetInt("fen", 0);
        fuhuoNum = 0;
    }

    public void ReLifeBtn_OnClick() 
    {
        // Marks that this ad request is for a revive.
        jili = true;
        SDKManager.GetInstance().AdShowRequest_Unity((int)AdvertisingType.Image, 11);

    }

    public void Fuhuo()
    {
        revived = true;
        fuhuoNum++;
        Time.timeScale = 1;
        SceneManager.LoadScene("Play");
        // The game-over text already includes any earlier carried score, so totals chain across
        // several revives.
        PlayerPrefs.SetInt("fen", Convert.ToInt32(scoreTextInGameOver.text));
    }

    public void PauseBtn_Onclick()
    {
        // Same freeze and menu swap as Over, undone by ContinueBtn_Onclick.
        Time.timeScale = 0f;
        scoreInGame.SetActive(false);
        pauseBtn.SetActive(false);
        pauseMenu.SetActive(true);
        topMenu.SetActive(true);

        SDKManager.GetInstance().AdShowRequest_Unity((int)AdvertisingType.Image, 11);
    }

    public void ContinueBtn_Onclick()
    {
        Time.timeScale = 1;
        scoreInGame.SetActive(true);
        pauseBtn.SetActive(true);
        pauseMenu.SetActive(false);
        topMenu.SetActive(false);
    }

    public void Review()
    { 
    }

    public void FBShare()
    { 
    }

    bool zai = true;

    /// <summary>
    /// Hides only the revive panel; the game-over menu stays open.
    /// </summary>
    public void CloseFou() { fuhuoPanel.SetActive(false); }
}
