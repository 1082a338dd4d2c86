using UnityEngine;
/// <summary>
/// Latch stops a held Escape from opening the quit prompt every frame; V re-arms it 0.5 s later.
/// </summary>
public class close : MonoBehaviour
{
    public static bool zai = true;
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        if (Input.GetKey(KeyCode.Escape))
        {
            if (zai == true)
            {
                zai = false;
                SDKManager.GetInstance().Quit_Unity();
                Invoke("V", 0.5f);
            }

        }
    }
    public void V()
    {
        zai = true;
    }



}
