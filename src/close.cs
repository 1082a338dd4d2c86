using UnityEngine;
/// <summary>
/// Latch stops a held Escape from opening the quit prompt every frame; V re-arms it 0.5 s later in real time,
/// also when paused or after a scene change.
/// </summary>
public class close : MonoBehaviour
{
    public static bool zai = true;
    static float rearm;
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (zai == false && Time.unscaledTime >= rearm)
            V();
        if (Input.GetKey(KeyCode.Escape))
        {
            if (zai == true)
            {
                zai = false;
                SDKManager.GetInstance().Quit_Unity();
                rearm = Time.unscaledTime + 0.5f;
            }

        }
    }
    public void V()
    {
        zai = true;
    }



}
