/*
 * Plays both scenes through Game.Run and host frames, then checks the components and the captured
 * log. Open resets every static the game keeps between tests and points Console at a per-test
 * writer, so Logged can count each line the stubs log. It then loads the scene with one frame. Do
 * fails the test on any error status. Times in the checks follow the host's 60 frames a second,
 * with the loading frame already counted.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The game keeps static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test opens a fresh scene of the example's, with cleared PlayerPrefs and the game's statics as at launch,
// and plays the example's commands.
public abstract class SceneTest
{
	protected readonly StringWriter log = new StringWriter();

	protected void Open(string scene)
	{
		// Debug.Log writes to Console, so from here on every stub message lands in this test's
		// log.
		Console.SetOut(log);
		PlayerPrefs.DeleteAll();
		UIManager.revived = false;
		UIManager.fuhuoNum = 0;
		close.zai = true;
		// A pause or game over in an earlier test can leave the time scale at 0, which would
		// freeze deltaTime and every scaled wait.
		Time.timeScale = 1f;
		Game.Register();
		SceneManager.LoadScene(scene);
		// Objects left by an earlier test are roots, so this load destroys them before building
		// the new scene.
		Host.Frame();
	}

	protected static void Do(params string[] commands)
	{
		foreach (string command in commands)
			Assert.DoesNotContain("error", Game.Run(command));
	}

	/// <summary>
	/// Counts occurrences by splitting: a log reading "a x a" split on "a" gives three parts, so 2.
	/// </summary>
	protected int Logged(string text) => log.ToString().Split(text).Length - 1;

	protected static UIManager UI => UIManager.Instance;
	protected static Transform Player => PlayerController.Instance.transform;
}

public class MenuTests : SceneTest
{
	[Fact]
	public void MenuOpensWithTheSavedMusicAndTheCrashReporter()
	{
		Open("Menu");
		Assert.Equal("musicOn", Game.menu.musicBtn.sprite.name);
		Assert.False(Game.menu.bgMusic.mute);
		Assert.Equal(1, Logged("Bugly: init"));
		// The test expects the crash reporter to start on the menu and no analytics session to
		// start.
		Assert.Equal(0, Logged("TalkingData: session start"));

		PlayerPrefs.SetInt(Constant.MUSIC_STATE, 0);
		// The test expects the menu to follow a changed saved setting within one frame.
		Host.Frame();
		Assert.Equal("musicOff", Game.menu.musicBtn.sprite.name);
		Assert.True(Game.menu.bgMusic.mute);

		log.GetStringBuilder().Clear();
		Do("play");
		Assert.Equal(1, Logged("TalkingData: session end"));
	}

	[Fact]
	public void MusicButtonFlipsSpriteMuteAndSetting()
	{
		Open("Menu");
		Do("music");
		Assert.Equal("musicOff", Game.menu.musicBtn.sprite.name);
		Assert.True(Game.menu.bgMusic.mute);
		Assert.Equal(0, PlayerPrefs.GetInt(Constant.MUSIC_STATE, 1));
		Do("music");
		Assert.Equal("musicOn", Game.menu.musicBtn.sprite.name);
		Assert.Equal(1, PlayerPrefs.GetInt(Constant.MUSIC_STATE, 0));
	}

	[Fact]
	public void PlayButtonLoadsPlay()
	{
		Open("Menu");
		Do("play");
		Assert.Equal("Play", Host.scene);
		Assert.True(UI != null);
	}

	[Fact]
	public void TestSpriteFadesFromWhiteToBlueThenStays()
	{
		Open("Menu");
		// Starts white; after 1 s red is about half gone, after 2.5 s it is blue, and it stays
		// blue.
		Assert.Equal(Color.white, Game.test.color);
		Do("wait 1");
		Assert.InRange(Game.test.color.r, 0.4f, 0.6f);
		Do("wait 1.5");
		Color end = Game.test.color;
		Assert.True(end.r < 0.01f && end.b == 1f);
		Do("wait 1");
		Assert.Equal(end, Game.test.color);
	}

	[Fact]
	public void EscapeAsksForTheExitPromptOnceUntilReArmed()
	{
		Open("Menu");
		// Three escapes on consecutive frames give one prompt; one after a 0.6 s wait gives a
		// second.
		Do("escape", "escape", "escape");
		Assert.Equal(1, Logged("ChannelSdk: exit prompt"));
		Do("wait 0.6", "escape");
		Assert.Equal(2, Logged("ChannelSdk: exit prompt"));
		// Re-armed after a scene change within 0.5 s, and while paused.
		Do("play", "wait 0.6", "pause", "escape", "wait 0.6", "escape");
		Assert.Equal(4, Logged("ChannelSdk: exit prompt"));
	}
}

public class PlayTests : SceneTest
{
	GameObject[] Obstacles(bool active) => GameController.Instance.obstacles.Where(o => o.activeSelf == active).ToArray();

	[Fact]
	public void PlayScrollsRecyclesAndScores()
	{
		Open("Play");
		// Loading Play requests one ad of type 1 with button 0.
		Assert.Equal(1, Logged("ChannelSdk: ad 1, button 0"));
		GameObject[] pieces = GameController.Instance.foreGroundBG;
		Do("wait 3");
		// At 5 points a second, 3 s gives 15, and foreground 1 has moved 2 × 3 = 6 up from 0.
		Assert.Equal("15", UI.scoreTextInGame.text);
		Assert.InRange(pieces[0].transform.position.y, 5.9f, 6.1f);
		Assert.Single(Obstacles(true));

		Do("wait 2.5");
		// By 5.5 s the first piece has passed y 10 and gone back below the last.
		Assert.True(pieces[0].transform.position.y < pieces[3].transform.position.y);
		Assert.Equal(2, Obstacles(true).Length);

		Do("wait 3");
		Assert.Single(Obstacles(true));
		// Obstacles returned to the pool are back at their starting y of −10.
		Assert.All(Obstacles(false), o => Assert.Equal(-10f, o.transform.localPosition.y));
	}

	[Fact]
	public void BackgroundBlendsToTheNextColourEveryTenSeconds()
	{
		Open("Play");
		Color[] colors = GameController.Instance.bgColor;
		Do("wait 9.9");
		// Still red at 9.9 s; by 12.4 s it has blended to green, and the camera follows.
		Assert.Equal(colors[0], GameController.Instance.background.color);
		Do("wait 2.5");
		Assert.True(GameController.Instance.background.color.g > 0.99f);
		Assert.Equal(GameController.Instance.background.color, Camera.main.backgroundColor);
	}

	[Fact]
	public void TapJumpsBetweenGroundAndCeilingWithoutScoring()
	{
		Open("Play");
		Do("wait 1", "tap");
		Assert.True(UI.jump.isPlaying);
		// During the jump the scroll stops and no score is added, so the score stays 5 across 40
		// frames while y stays within 0 to 1.5.
		Assert.Equal(0f, GameController.Instance.speedMove);
		Assert.True(PlayerController.Instance.GetComponent<Animator>().GetBool(Animator.StringToHash("Jump")));
		for (int i = 0; i < 40; i++)
		{
			Host.Frame();
			Assert.InRange(Player.localPosition.y, 0f, 1.5f);
		}
		Assert.True(Player.localPosition.y > 1f);
		Assert.Equal("5", UI.scoreTextInGame.text);

		Do("wait 1.5");
		// After 1.5 s the player is back on the ground, scrolling resumes and scoring goes on.
		Assert.Equal(0f, Player.localPosition.y);
		Assert.Equal(2f, GameController.Instance.speedMove);
		Assert.NotEqual("5", UI.scoreTextInGame.text);
	}

	[Fact]
	public void ObstacleContactFlashesBurstsAndEndsTheRun()
	{
		Open("Play");
		// A hit at 1 s plays the hit sound, shows the flash and the burst, and hides the player's
		// sprite.
		Do("wait 1", "hit");
		Assert.True(UI.hit.isPlaying);
		Assert.True(UI.flash.activeSelf);
		Assert.True(Game.particles.activeSelf);
		Assert.False(PlayerController.Instance.GetComponent<SpriteRenderer>().enabled);
		Transform piece = Game.piece.transform;
		Assert.True(piece.GetComponent<Rigidbody2D>().velocity.y > 0f);

		Quaternion turned = piece.rotation;
		Do("wait 0.6");
		// FlashClip turns the flash off after 0.5 s, and the burst piece has turned.
		Assert.False(UI.flash.activeSelf);
		Assert.NotEqual(turned, piece.rotation);

		Do("wait 2");
		// About 2.6 s after the hit, time stops and the game-over menus show a score and best of
		// 5.
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal("5", UI.scoreTextInGameOver.text);
		Assert.Equal("5", UI.bestScoreText.text);
		Assert.Equal(5f, PlayerPrefs.GetFloat(Constant.BEST_SCORE));
		Assert.True(UI.gameOverMenu.activeSelf && UI.topMenu.activeSelf && UI.fuhuoPanel.activeSelf && UI.fuhuoBtn.activeSelf);
		Assert.False(UI.scoreInGame.activeSelf || UI.pauseBtn.activeSelf);
		Assert.Equal(1, Logged("ChannelSdk: ad 2, button 11"));
		Assert.True(Game.particles.activeSelf);
	}

	[Fact]
	public void PauseStopsTimeAndContinueResumes()
	{
		Open("Play");
		Do("wait 1", "pause");
		Assert.Equal(0f, Time.timeScale);
		Assert.True(UI.pauseMenu.activeSelf && UI.topMenu.activeSelf);
		Assert.False(UI.scoreInGame.activeSelf || UI.pauseBtn.activeSelf);
		Assert.Equal(1, Logged("ChannelSdk: ad 2, button 11"));
		Do("wait 1");
		// While paused, scaled time stops, so a second of waiting adds nothing; after continue,
		// one more second brings it to 10.
		Assert.Equal("5", UI.scoreTextInGame.text);

		Do("continue", "wait 1");
		Assert.False(UI.pauseMenu.activeSelf || UI.topMenu.activeSelf);
		Assert.True(UI.scoreInGame.activeSelf && UI.pauseBtn.activeSelf);
		Assert.Equal("10", UI.scoreTextInGame.text);
	}

	[Fact]
	public void InGameMusicButtonFlipsSpriteMuteAndSetting()
	{
		Open("Play");
		Do("music");
		Assert.Equal("musicOff", UI.musicBtn.sprite.name);
		Assert.True(UI.bgMusic.mute);
		Assert.Equal(0, PlayerPrefs.GetInt(Constant.MUSIC_STATE, 1));
		Do("music");
		Assert.Equal("musicOn", UI.musicBtn.sprite.name);
		Assert.False(UI.bgMusic.mute);
	}

	[Fact]
	public void RestartReloadsFromZeroWithANewManager()
	{
		Open("Play");
		// Two deaths with a revive between them, then restart must clear the revive statics and
		// the carried score.
		Do("wait 1", "hit", "wait 3", "relife", "hit", "wait 3");
		UIManager old = UI;
		Do("restart");
		Assert.NotSame(old, UI);
		Assert.True(UI != null);
		Assert.False(UIManager.revived);
		Assert.Equal(0, UIManager.fuhuoNum);
		Assert.Equal(0, PlayerPrefs.GetInt("fen"));
		Do("wait 1");
		Assert.Equal("5", UI.scoreTextInGame.text);
	}

	[Fact]
	public void BackGoesToTheMenuWithTimeRunning()
	{
		Open("Play");
		Do("pause", "back");
		Assert.Equal("Menu", Host.scene);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void ReviveAfterTheRewardedAdCarriesTheScore()
	{
		Open("Play");
		Do("wait 1", "hit", "wait 3", "closefou");
		Assert.False(UI.fuhuoPanel.activeSelf);
		Assert.True(UI.fuhuoBtn.activeSelf);

		// Checked before the reloaded scene asks for its banner.
		UI.ReLifeBtn_OnClick();
		Assert.Equal(AdvertisingType.Image, ButtonManager.GetInstance().m_AdsType);
		Assert.Equal((ButtonType)11, ButtonManager.GetInstance().m_BtnType);
		// This frame performs the reload that the revive queued; the 5 points carry over through
		// fen, so one more second gives 10.
		Host.Frame();
		Assert.Equal(1, UIManager.fuhuoNum);
		Assert.Equal(5, PlayerPrefs.GetInt("fen"));
		Do("wait 1");
		Assert.Equal("10", UI.scoreTextInGame.text);
		Do("hit", "wait 3");
		Assert.Equal("10", UI.scoreTextInGameOver.text);
	}
}

public class RuleTests : SceneTest
{
	[Fact]
	public void BestScoreIsKeptWhenNotBeaten()
	{
		Open("Play");
		// Set after the load, so this saved best of 100 is in place before the run ends.
		PlayerPrefs.SetFloat(Constant.BEST_SCORE, 100f);
		Do("wait 1", "hit", "wait 3");
		Assert.Equal("5", UI.scoreTextInGameOver.text);
		Assert.Equal("100", UI.bestScoreText.text);
		Assert.Equal(100f, PlayerPrefs.GetFloat(Constant.BEST_SCORE));
	}

	[Fact]
	public void ReviveIsOfferedFiveTimesThenHidden()
	{
		Open("Play");
		// Each of six game overs, each followed by a revive, still shows the revive panel and
		// button; the seventh game over hides both.
		for (int i = 0; i < 6; i++)
		{
			Do("hit", "wait 3");
			Assert.True(UI.fuhuoPanel.activeSelf && UI.fuhuoBtn.activeSelf);
			Do("relife");
		}
		Do("hit", "wait 3");
		Assert.False(UI.fuhuoPanel.activeSelf || UI.fuhuoBtn.activeSelf);
		Assert.True(UI.gameOverMenu.activeSelf);
	}

	[Fact]
	public void ContactWithWhatIsNotAnObstacleIsIgnored()
	{
		Open("Play");
		// Rock is untagged and not in the pool, and the test expects this contact to change
		// nothing.
		Collider2D rock = new GameObject("Rock").AddComponent<Collider2D>();
		PlayerController.Instance.gameObject.SendMessage("OnTriggerEnter2D", rock);
		Do("wait 3");
		Assert.False(UI.hit.isPlaying || UI.flash.activeSelf || UI.gameOverMenu.activeSelf);
		Assert.Equal(2f, GameController.Instance.speedMove);
	}

	[Fact]
	public void ColourCycleWrapsToTheFirstColour()
	{
		Open("Play");
		// With 10 s per colour, the cycle goes green at 10 s, blue at 20 s and red again at 30 s.
		Do("wait 32.5");
		Assert.True(GameController.Instance.background.color.r > 0.99f);
	}

	[Fact]
	public void MusicOffKeepsJumpAndHitSilent()
	{
		Open("Play");
		// With music off, neither the jump nor the hit plays a sound, but the flash still shows.
		Do("music", "tap", "hit");
		Assert.False(UI.jump.isPlaying || UI.hit.isPlaying);
		Assert.True(UI.flash.activeSelf);
	}
}
