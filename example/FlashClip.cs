using UnityEngine;

// The flash's animation clip: its event calls OffFlash once the flash has shown for 0.5 s.
public class FlashClip : MonoBehaviour
{
	float shown;

	void OnEnable()
	{
		shown = 0f;
	}

	void Update()
	{
		shown += Time.deltaTime;
		if (shown >= 0.5f)
			gameObject.SendMessage("OffFlash", null);
	}
}
