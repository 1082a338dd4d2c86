/*
 * Recycles a foreground piece. Once it scrolls past boundary.y, it moves to distance below the
 * foreGroundBG entry picked by order (1→3, 2→0, 3→1, 4→2). Pieces with any other order are never
 * moved.
 */
using UnityEngine;

public class OffScreen : MonoBehaviour {

	public int order;
	public Vector3 boundary;
	public float distance;

	// Update is called once per frame
	void Update () {
		if(transform.position.y >= boundary.y)
		{
			if(order == 1)
			{
				SetPosition(3);
			}
			else if(order == 2)
			{
				SetPosition(0);
			}
			else if(order == 3)
			{
				SetPosition(1);
			}
			else if(order == 4)
			{
				SetPosition(2);
			}
		}

	}

	void SetPosition(int index)
	{
		transform.localPosition = new Vector3(0f, GameController.Instance.foreGroundBG[index].transform.localPosition.y - distance,0f);
	}
}
