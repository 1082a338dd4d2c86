/*
 * Runs the game headless. Register gives the host one builder per scene. Main queues Menu and runs
 * one frame, which performs the load, then passes each trimmed input line to Run and prints the
 * result. Run turns a command into host frames, or into a call on a component of the current scene
 * followed by one frame. Status then reads the scene's objects back into one line. The builders
 * run while the host holds back Awake and OnEnable, so every field is wired before any script
 * wakes. The tests call Register, Run and Status directly and read the static fields the builders
 * fill.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The start: the part that the engine, the scene files and a phone would play. It builds the Menu and Play scenes
// from the game's components with the values a scene file would hold, loads Menu, then plays the commands read
// from standard input, one a line, and prints a status line after each.
public static class Game
{
	/// <summary>
	/// Only used for Run's error text: a listed command that Click cannot match in the current
	/// scene is reported as having nothing to act on, and anything else as unknown.
	/// </summary>
	static readonly string[] commands = { "tap", "hit", "escape", "music", "play", "pause", "continue", "restart", "back", "relife", "closefou" };
	/// <summary>
	/// Both scenes share these two sprites, and the tests tell them apart by name.
	/// </summary>
	static readonly Sprite musicOn = new Sprite { name = "musicOn" }, musicOff = new Sprite { name = "musicOff" };

	/// <summary>
	/// Set again by the builders on each load, so after a scene change they point at the new
	/// scene's objects; Click and Status read menu only while Menu is the scene.
	/// </summary>
	public static MenuScript menu;
	public static SpriteRenderer test;
	/// <summary>
	/// piece ends as the last burst piece built, the one named First.
	/// </summary>
	public static GameObject particles, piece;

	public static void Main()
	{
		// The builders must be registered before the first Frame performs the queued load.
		Register();
		SceneManager.LoadScene("Menu");
		// LoadScene only queues the scene; this frame builds Menu, wakes its scripts and runs
		// their Start and Update, so the first status already shows the loaded scene.
		Host.Frame();
		Console.WriteLine(Status());
		// The loop ends when input ends and ReadLine gives null.
		for (string line; (line = Console.ReadLine()) != null;)
			Console.WriteLine(Run(line.Trim()));
	}

	public static void Register()
	{
		Host.Register("Menu", BuildMenu);
		Host.Register("Play", BuildPlay);
	}

	// A click, a tap or a contact is followed by one frame, as the engine handles input within a frame.
	public static string Run(string command)
	{
		string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// wait N runs round(N × 60) frames, so wait 1 is 60 frames and wait 0.005 rounds to none;
		// the invariant culture makes 0.5 parse on any locale, and a number that fails to parse
		// sends the whole line on to Click, which reports it as unknown.
		if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
			Host.Run(seconds);
		else if (command == "escape")
			Host.Hold(KeyCode.Escape);
		else
		{
			Action click = Click(command);
			if (click == null)
				return commands.Contains(command) ? "error: nothing to " + command + " in " + Host.scene : "error: unknown command " + command;
			click();
			// A click such as play only queues a scene load; this frame performs it, so the
			// returned status already shows the new scene.
			Host.Frame();
		}
		return Status();
	}

	/// <summary>
	/// The delegates are bound to the instances current at the call. When Contact finds nothing,
	/// the hit case does not match and falls through to null, which Run reports as nothing to hit.
	/// </summary>
	static Action Click(string command) => (Host.scene, command) switch
	{
		("Menu", "music") => menu.MusicBtn_Onclick,
		("Menu", "play") => menu.PlayBtn_Onclick,
		("Play", "tap") => PlayerController.Instance.TouchDown,
		("Play", "hit") when Contact() is Collider2D contact => () => PlayerController.Instance.gameObject.SendMessage("OnTriggerEnter2D", contact),
		("Play", "music") => UIManager.Instance.MusicBtn_Onclick,
		("Play", "pause") => UIManager.Instance.PauseBtn_Onclick,
		("Play", "continue") => UIManager.Instance.ContinueBtn_Onclick,
		("Play", "restart") => UIManager.Instance.RestartBtn_Onclick,
		("Play", "back") => UIManager.Instance.BackBtn_Onclick,
		("Play", "relife") => UIManager.Instance.ReLifeBtn_OnClick,
		("Play", "closefou") => UIManager.Instance.CloseFou,
		_ => null
	};

	// The player, while its collider is on, touches the first active obstacle.
	static Collider2D Contact() => PlayerController.Instance.GetComponent<EdgeCollider2D>().enabled
		? GameController.Instance.obstacles.FirstOrDefault(o => o.activeInHierarchy)?.GetComponent<Collider2D>()
		: null;

	/// <summary>
	/// Play's status lists the named panels in this fixed order, and only those active in the
	/// hierarchy; musicBtn, which sits under topMenu, is not listed.
	/// </summary>
	public static string Status()
	{
		if (Host.scene == "Menu")
			return "Menu | music " + (menu.bgMusic.mute ? "off" : "on") + " | test " + test.color;
		UIManager ui = UIManager.Instance;
		var shown = new[] { ui.scoreInGame, ui.pauseBtn, ui.pauseMenu, ui.gameOverMenu, ui.topMenu, ui.fuhuoPanel, ui.fuhuoBtn, ui.flash }
			.Where(g => g.activeInHierarchy).Select(g => g.name);
		return "Play | score " + ui.scoreTextInGame.text + " | over " + ui.scoreTextInGameOver.text + " best " + ui.bestScoreText.text
			+ " | shown " + string.Join(" ", shown) + " | bg " + GameController.Instance.background.color + " | fen " + PlayerPrefs.GetInt("fen");
	}

	/// <summary>
	/// Runs inside the host's load with messages held back, so MenuScript's fields are all set
	/// before its Awake and OnEnable.
	/// </summary>
	static void BuildMenu()
	{
		menu = Make("Menu").AddComponent<MenuScript>();
		menu.musicBtn = Make("musicBtn").AddComponent<Image>();
		menu.musicOn = musicOn;
		menu.musicOff = musicOff;
		menu.bgMusic = Make("bgMusic").AddComponent<AudioSource>();
		Make("close").AddComponent<close>();
		test = Make("Test").AddComponent<SpriteRenderer>();
		test.gameObject.AddComponent<Test>();
	}

	static void BuildPlay()
	{
		// Red, green and blue; the camera and background both start at red.
		Color[] colors = { new Color(1f, 0f, 0f, 1f), new Color(0f, 1f, 0f, 1f), new Color(0f, 0f, 1f, 1f) };
		Camera camera = Make("Main Camera").AddComponent<Camera>();
		camera.tag = "MainCamera";
		camera.backgroundColor = colors[0];

		GameController game = Make("GameController").AddComponent<GameController>();
		game.bgColor = colors;
		game.background = Make("Background").AddComponent<SpriteRenderer>();
		game.background.color = colors[0];
		game.speedMove = 2f;
		game.distanceFactor = 5f;
		// Four foreground pieces 10 apart; each goes back below the last once it passes y 10.
		game.foreGroundBG = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			game.foreGroundBG[i] = Make("Foreground" + (i + 1));
			// The pieces start at y 0, −10, −20 and −30.
			game.foreGroundBG[i].transform.localPosition = new Vector3(0f, -10f * i, 0f);
			OffScreen piece = game.foreGroundBG[i].AddComponent<OffScreen>();
			piece.order = i + 1;
			piece.boundary = new Vector3(0f, 10f, 0f);
			piece.distance = 10f;
		}
		// Pooled obstacles start 10 below the player, ask for the next one as they pass it and go back to the
		// pool at y 6, so no more than two are out at once.
		game.obstacles = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			// Built inactive, so every obstacle starts in the pool.
			game.obstacles[i] = Make("Obstacle" + (i + 1), false);
			game.obstacles[i].transform.localPosition = new Vector3(0f, -10f, 0f);
			game.obstacles[i].tag = "Obstacle";
			// Contact hands this collider to the player as the thing it touched.
			game.obstacles[i].AddComponent<Collider2D>();
			ObstacleRun run = game.obstacles[i].AddComponent<ObstacleRun>();
			run.boundary = new Vector3(0f, 6f, 0f);
			run.distanceToSpawnNextObstacle = 0f;
		}

		GameObject player = Make("Player");
		PlayerController controller = player.AddComponent<PlayerController>();
		Rigidbody2D body = player.AddComponent<Rigidbody2D>();
		// With gravity scale 0, the host's per-frame gravity leaves the player where its
		// controller puts it.
		body.gravityScale = 0f;
		// The particles start off as a child of the player, while their pieces are active, so all
		// the pieces wake together when the particles are switched on.
		particles = Make("Particles", false, player);
		foreach (string name in new[] { "Piece2", "Piece3", "First" })
		{
			piece = Make(name, true, particles);
			piece.AddComponent<Rigidbody2D>();
			piece.AddComponent<EnemyParticle>();
		}
		// Each name must match a private field declared on PlayerController itself.
		Set(controller, "m_playerAnim", player.AddComponent<Animator>());
		Set(controller, "m_playerRigid2D", body);
		Set(controller, "m_playerCollider2D", player.AddComponent<EdgeCollider2D>());
		Set(controller, "m_playerRender", player.AddComponent<SpriteRenderer>());
		Set(controller, "m_particle", particles);
		Set(controller, "m_jumpForce", 6f);
		Set(controller, "m_originalPos", Vector3.zero);
		// The tap test expects the player to stay between y 0 and this height.
		Set(controller, "m_highestPos", new Vector3(0f, 1.5f, 0f));

		UIManager ui = Make("UIManager").AddComponent<UIManager>();
		ui.scoreInGame = Make("scoreInGame");
		ui.scoreTextInGame = Label(ui.scoreInGame);
		ui.pauseBtn = Make("pauseBtn");
		// Panels built inactive stay hidden until UIManager turns them on.
		ui.pauseMenu = Make("pauseMenu", false);
		ui.topMenu = Make("topMenu", false);
		ui.musicBtn = Make("musicBtn", true, ui.topMenu).AddComponent<Image>();
		ui.musicOn = musicOn;
		ui.musicOff = musicOff;
		ui.gameOverMenu = Make("gameOverMenu", false);
		ui.scoreTextInGameOver = Label(Make("score", true, ui.gameOverMenu));
		ui.bestScoreText = Label(Make("best", true, ui.gameOverMenu));
		ui.fuhuoPanel = Make("fuhuoPanel", false);
		ui.fuhuoBtn = Make("fuhuoBtn", false);
		ui.bgMusic = Make("bgMusic").AddComponent<AudioSource>();
		ui.hit = Make("hit").AddComponent<AudioSource>();
		ui.jump = Make("jump").AddComponent<AudioSource>();
		ui.flash = Make("flash", false);
		ui.flash.AddComponent<AnimationEvent>();
		// After each enable, FlashClip sends OffFlash once 0.5 s of scaled time has passed.
		ui.flash.AddComponent<FlashClip>();
		Make("close").AddComponent<close>();
	}

	static GameObject Make(string name, bool active = true, GameObject parent = null)
	{
		GameObject g = new GameObject(name);
		// The parent is set before SetActive, so activeInHierarchy already sees it.
		g.transform.parent = parent?.transform;
		g.SetActive(active);
		return g;
	}

	static Text Label(GameObject g)
	{
		Text text = g.AddComponent<Text>();
		// Every score label starts at 0.
		text.text = "0";
		return text;
	}

	// As the engine's loader does, private [SerializeField] fields are set by reflection.
	static void Set(object target, string field, object value)
	{
		// GetField gives null for a name that is not found, and SetValue on null throws; private
		// fields of a base type are not found this way.
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
	}
}
