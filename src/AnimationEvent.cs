using UnityEngine;

public class AnimationEvent : MonoBehaviour {

	//This function will trigger when flash animation was finished
	public void OffFlash()
	{
        // Deactivates the whole flash object, not only this component.
        gameObject.SetActive(false);
	}
}
