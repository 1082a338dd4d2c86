/*
 * Drives one piece of a debris burst. On each enable it is thrown upward with a random sideways
 * direction and a random start angle. It spins 180 degrees per second while active and snaps back
 * to its parent's origin when disabled, so each burst starts from the same point.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyParticle : MonoBehaviour {


	private Rigidbody2D rigid2D;

	void Awake(){
		rigid2D = GetComponent<Rigidbody2D>();
	}

	// Update is called once per frame
	void Update () {
		transform.Rotate(Vector3.forward * 180f * Time.deltaTime);
	}

	IEnumerator DisableParticle(float time)
	{
		yield return new WaitForSeconds(time);
		transform.parent.gameObject.SetActive(false);
	}

	void OnEnable()
	{
		float randY = Random.Range(3.5f,9.5f);
		float randX = Random.Range(0.5f,2f);
		int neg = 1;
		if(Random.Range(0f,1f) > 0.5f)
		{
			neg = -1;
		}

		// For example, randX 1.2 with neg -1 and randY 6 gives a velocity of (-1.2, 6), drifting
		// left while rising.
		rigid2D.velocity = new Vector2(randX * neg,randY);
		float randAngle = Random.Range(0f,360f);
		transform.rotation = Quaternion.AngleAxis(randAngle,Vector3.forward);

		// Only the piece named "First" times the burst, and deactivating the shared parent after 3
		// seconds hides every sibling piece with it.
		if(name == "First")
			StartCoroutine(DisableParticle(3f));

	}

	void OnDisable()
	{
		transform.localPosition = Vector3.zero;
	}

}
