/*
 * Fades the attached SpriteRenderer's color from white to blue: Start builds a two-key opaque
 * Gradient, and Update samples it each frame until time passes 1.
 */
using UnityEngine;

public class Test : MonoBehaviour
{
    Gradient g;
    GradientColorKey[] gck;
    GradientAlphaKey[] gak;

    float time;
    bool a;

    private void Start()
    {
        g = new Gradient();

        gck = new GradientColorKey[2];
        gck[0].color = Color.white;
        gck[0].time = 0.0F;
        
        gck[1].color = Color.blue;
        gck[1].time = 1.0F;

        gak = new GradientAlphaKey[2];
        gak[0].alpha = 1.0F;
        gak[0].time = 0.0F;
        gak[1].alpha = 1.0F;
        gak[1].time = 1.0F;

        g.SetKeys(gck, gak);
    }

    private void Update()
    {
        if (time <= 1)
        {
            this.GetComponent<SpriteRenderer>().color = g.Evaluate(time);
            // Scaling by 0.5 makes the fade last about two seconds.
            time += Time.deltaTime * 0.5f;
        }
        
    }
}
