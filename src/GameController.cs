/*
 * Runs the scrolling play scene. Each frame it moves the active foreground pieces at speedMove and
 * activates a random inactive obstacle when SpawnObstacle is raised. Every 10 seconds it also
 * starts a colour fade to the next bgColor entry. speedMove starts at zero and is restored from
 * OriginalSpeedMove by PlayerController on landing, and distance only accrues while it is nonzero.
 * The running distance goes to the in-game score text and, through Over, to UIManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour {

	private static GameController instance;

    public static GameController Instance;

	public Color[] bgColor;
	public SpriteRenderer background;
	public float speedMove;
	public float distanceFactor;

	public float m_distanceMove;
	public float m_timeToGradient;

	public GameObject[] foreGroundBG;
	public GameObject[] obstacles;
	int colorIndex;

	Gradient m_gradient;
	GradientColorKey[] m_gradientColorKey;
	GradientAlphaKey[] m_gradientAlphaKey;
	bool setColor;
	bool changingBG;


	//Singleton function to call the instance of the class easy way
	public static GameController GetInstance()
	{
		// Lazily copies the public Instance assigned in Awake into the private field, so it
		// returns null if called before any Awake has run.
		if(instance == null)
		{
			instance = Instance;
		}
		return instance;
	}

	public float OriginalSpeedMove
	{
		get;
		set;
	}

	public bool SpawnObstacle
	{
		get;
		set;
	}

	void Awake()
	{


        Application.targetFrameRate = 60;
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != null)
        {
            Destroy(gameObject);

        }

    }

	// Use this for initialization
	void Start () {

        
        // Saves the Inspector speed as the resume speed and holds the scene still until
        // PlayerController restores it on landing.
        OriginalSpeedMove = speedMove;
		speedMove = 0f;
		m_gradient = new Gradient();
		m_gradientColorKey = new GradientColorKey[2];
		m_gradientAlphaKey = new GradientAlphaKey[2];
		FirstObstacle();
		StartCoroutine(ChangeBackground());

	}

	void FirstObstacle()
	{
		// Random.Range is drawn as a float and rounded, so with 4 obstacles a value in [2.5, 3]
		// gives index 3 and the end indices are half as likely as the middle ones.
		int randIndex = Mathf.RoundToInt(Random.Range(0f,obstacles.Length - 1));
		obstacles[randIndex].SetActive(true);
	}

	// Update is called once per frame
	void Update () {

		ForegroundRun();
		SetBG();

		if(SpawnObstacle)
		{
			SpawnObstacle = false;
			int randIndex = 0;
			do{
			 randIndex = Mathf.RoundToInt(Random.Range(0f,obstacles.Length - 1));	
			}
			while(obstacles[randIndex].activeInHierarchy);

			obstacles[randIndex].SetActive(true);

		}

		if(speedMove != 0f)
		{
			UpdateDistance();
		}



	}

	void ForegroundRun()
	{
		for(int i = foreGroundBG.Length - 1; i >= 0; i--)
		{
			if(foreGroundBG[i].activeInHierarchy)
			{
				foreGroundBG[i].transform.position += new Vector3(0f,speedMove * Time.deltaTime,0f);	
			}

		}
	}

	void SetBG()
	{
		if(changingBG)
		{
			if(!setColor)
			{
				setColor = true;
				// Wraps at the end of the list: with 3 colours, index 2 fades to colour 0 and
				// colorIndex resets to 0.
				if(colorIndex + 1 == bgColor.Length)
				{
					SetGradientBackground(bgColor[colorIndex],bgColor[0]);
					colorIndex = 0;
				}

				else
				{
					SetGradientBackground(bgColor[colorIndex],bgColor[colorIndex + 1]);
					colorIndex = colorIndex + 1;
				}

				m_timeToGradient = 0f;
			}

			if(m_timeToGradient <= 1f)
			{
				background.color = Camera.main.backgroundColor = m_gradient.Evaluate(m_timeToGradient);
				// Advancing by half of deltaTime makes one fade last about 2 seconds, for example
				// about 0.0083 per frame at 60 fps.
				m_timeToGradient += (Time.deltaTime * 0.5f);
			}
			else
			{
				m_timeToGradient = 0f;
				changingBG = false;

			}

		}

	}

	IEnumerator ChangeBackground()
	{
		while(true)
		{
			// Each tick requests a new fade, and clearing setColor makes SetBG build the next
			// colour pair once.
			yield return new WaitForSeconds(10f);
			changingBG = true;
			setColor = false;
		}
	}

	void SetGradientBackground(Color c1, Color c2)
	{
		m_gradientColorKey[0].color = c1;
		m_gradientColorKey[0].time = 0f;
		m_gradientColorKey[1].color = c2;
		m_gradientColorKey[1].time = 1f;

		m_gradientAlphaKey[0].alpha = c1.a;
		m_gradientAlphaKey[0].time = 0f;
		m_gradientAlphaKey[1].alpha = c2.a;
		m_gradientAlphaKey[1].time = 1f;

		m_gradient.SetKeys(m_gradientColorKey,m_gradientAlphaKey);
	}

	public void UpdateDistance()
	{
		m_distanceMove += Time.deltaTime * distanceFactor;
		float shownDistance = Mathf.Round(m_distanceMove);
		UIManager.Instance.scoreTextInGame.text = shownDistance+"";
        // When UIManager.revived is set, only the displayed text adds the stored "fen" value. The
        // distance passed to Over excludes it.
        if(UIManager.revived==true)
            UIManager.Instance.scoreTextInGame.text = (shownDistance+PlayerPrefs.GetInt("fen")).ToString();
    }

	public void Over()
	{
		UIManager.Instance.Over(Mathf.Round(m_distanceMove));
	}
}
