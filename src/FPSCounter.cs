/*
 * Writes the whole-number frame rate into Txt about four times a second. Subtracting the interval
 * from dt carries leftover time into the next window.
 */
using UnityEngine;

public class FPSCounter : MonoBehaviour
{
    public UILabel Txt;
    
    [HideInInspector]
    public float fps;
 
    private float updateRate = 4.0f;  // 4 updates per sec.
 
    private int frameCount = 0;
    private float dt = 0.0f;
 
    void Update()
    {
        frameCount++;
        dt += Time.deltaTime;
        if (dt > 1.0f/updateRate)
        {
            fps = frameCount / dt ;
            Txt.text = ((int)fps).ToString();
            frameCount = 0;
            dt -= 1.0f/updateRate;
        }
    }
}
