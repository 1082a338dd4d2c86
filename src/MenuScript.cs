/*
 * Keeps the menu's music button sprite and background music mute state in step with the
 * MUSIC_STATE preference, and flips that preference on click. It loads the Play scene on demand.
 * On Android it starts an analytics session and account from the device id, it sets up crash
 * reporting on every platform, and the analytics session ends in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuScript : MonoBehaviour {

	public Image musicBtn;
    TDGAAccount account;
    public Sprite musicOn;
	public Sprite musicOff;

	public AudioSource bgMusic;

	void Start () {

		CheckMusicState (); 

        if (Application.platform == RuntimePlatform.Android)
        {
            string appid = "YOUR_TALKINGDATA_APP_ID"; 
            string channeID = "huawei"; 
            TalkingDataGA.OnStart(appid, channeID);

            account = TDGAAccount.SetAccount(TalkingDataGA.GetDeviceId());
        }

        //Bugly
        BuglyAgent.ConfigDebugMode(false);
        BuglyAgent.InitWithAppId("YOUR_BUGLY_APP_ID");
        BuglyAgent.EnableExceptionHandler();

    }

    void OnDestroy()
    {
        TalkingDataGA.OnEnd();
        Debug.Log("onDestroy");

    }

    // Update is called once per frame
    void Update () {

		// Polled every frame, so a preference changed elsewhere shows on the button and music at
		// once.
		CheckMusicState ();

	}

	void CheckMusicState()
	{
		// A missing key reads as 1, so music is on by default.
		if (PlayerPrefs.GetInt (Constant.MUSIC_STATE, 1) == 1) {
			musicBtn.sprite = musicOn;
			bgMusic.mute = false;
		} else {
			musicBtn.sprite = musicOff;
			bgMusic.mute = true;
		}
	}

	public void MusicBtn_Onclick()
	{
		// The sprite currently shown, not the stored preference, decides which way the toggle
		// goes.
		if (musicBtn.sprite == musicOn) {
			musicBtn.sprite = musicOff;
			PlayerPrefs.SetInt (Constant.MUSIC_STATE, 0);
			bgMusic.mute = true;
		} else {
			musicBtn.sprite = musicOn;
			PlayerPrefs.SetInt (Constant.MUSIC_STATE, 1);
			bgMusic.mute = false;
		}
	}

	public void PlayBtn_Onclick()
	{
		SceneManager.LoadScene ("Play");
	}

}
