/*
 * Scrolls a pooled obstacle at GameController's speedMove and hides it once it passes boundary.y.
 * Crossing distanceToSpawnNextObstacle raises SpawnObstacle just once per activation, so the
 * controller enables the next obstacle.
 */
using UnityEngine;

public class ObstacleRun : MonoBehaviour {

	private	Vector3 m_originalPos;
	private	bool m_trigger;


	public Vector3 boundary;
	public float distanceToSpawnNextObstacle;


	void Start(){
		m_originalPos = transform.localPosition;
	}

	void Update()
	{
		transform.position += new Vector3(0f,GameController.Instance.speedMove * Time.deltaTime,0f);
		if(transform.position.y >= boundary.y)
		{
			gameObject.SetActive(false);
		}

		if(transform.position.y >= distanceToSpawnNextObstacle && !m_trigger)
		{
			GameController.Instance.SpawnObstacle = true;
			m_trigger = true;
		}
	}

	void OnEnable()
	{
		// Re-arms the spawn request each time the obstacle is reused.
		m_trigger = false;
	}

	void OnDisable(){
		transform.localPosition = m_originalPos;
	}
}
