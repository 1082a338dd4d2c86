/*
 * Controls the player. TouchDown queues a jump, which Update applies as upward velocity while
 * pausing scrolling, and the position stays clamped between m_originalPos and m_highestPos. On
 * landing at the start height, scrolling resumes and gravity is switched off until the next touch.
 * Touching an Obstacle-tagged trigger hides the player, shows the flash and particles, and calls
 * GameController.Over after 2.5 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerController : MonoBehaviour {

	public static PlayerController Instance;
	[SerializeField]
	Animator m_playerAnim;
	[SerializeField]
	Rigidbody2D m_playerRigid2D;
	[SerializeField]
	EdgeCollider2D m_playerCollider2D;
	[SerializeField]
	SpriteRenderer m_playerRender;
	[SerializeField]
	GameObject m_particle;
	[SerializeField]
	float m_jumpForce;
	[SerializeField]
	Vector3 m_originalPos;
	[SerializeField]
	Vector3 m_highestPos;


	int m_jumpHash;
	bool touch;
	bool isDie;

	void Awake()
	{
		if(Instance == null)
		{
			Instance = this;
		}
		else if(Instance != null)
		{
			Destroy(gameObject);
		}
	}

	// Use this for initialization
	void Start () {
		SetUp();
	}

	void SetUp()
	{
		// The hash is computed once so each SetBool call avoids a string lookup.
		m_jumpHash = Animator.StringToHash("Jump");
	}

	// Update is called once per frame
	void Update () {

		if(!isDie){
			if(touch)
			{
				// Clearing the flag first makes each TouchDown produce exactly one jump.
				touch = false;
				m_playerAnim.SetBool(m_jumpHash,true);
				m_playerRigid2D.velocity = new Vector2(m_playerRigid2D.velocity.x,m_jumpForce);
				GameController.Instance.speedMove = 0f;
			}

			CheckPlayerPosition();
			CheckFallDown();
		}
	}

	public void TouchDown()
	{
		touch = true;
		// Gravity must come back on here because landing set it to zero.
		m_playerRigid2D.gravityScale = 1f;
        if (PlayerPrefs.GetInt(Constant.MUSIC_STATE, 1) == 1)
        {
            UIManager.Instance.jump.Play();
        }
    }

	void CheckPlayerPosition()
	{
		if(transform.localPosition.y >= m_highestPos.y)
		{
			transform.localPosition = m_highestPos;
        }

		if(transform.localPosition.y <= m_originalPos.y)
		{
			transform.localPosition = m_originalPos;
        }
	}

	void CheckFallDown()
	{
		if(m_playerRigid2D.velocity.y <= 0f)
		{
			m_playerAnim.SetBool(m_jumpHash,false);
			if(transform.localPosition.y <= m_originalPos.y)
			{
				GameController.Instance.speedMove = GameController.Instance.OriginalSpeedMove;
				m_playerRigid2D.gravityScale = 0f;
			}

		}
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag == "Obstacle")
		{
            if (PlayerPrefs.GetInt(Constant.MUSIC_STATE, 1) == 1)
            {
                UIManager.Instance.hit.Play();
            }


            // isDie stops Update, so no further jumps or clamping happen after a hit.
            isDie = true;
			GameController.Instance.speedMove = 0f;
			m_playerRigid2D.isKinematic = true;
			m_playerCollider2D.enabled = false;
			m_playerRender.enabled = false;
			UIManager.Instance.flash.SetActive(true);
			m_particle.SetActive(true);
			StartCoroutine(GameOverShow());
		}
	}

	IEnumerator GameOverShow()
	{
		yield return new WaitForSeconds(2.5f);
		GameController.Instance.Over();
	}



}
