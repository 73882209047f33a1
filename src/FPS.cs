/*
 * Shows the average frame rate over each updateInterval in this object's Text, together with the
 * play time, coloured red below 10, yellow below 30 and green otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPS : MonoBehaviour {
	
	public float updateInterval = 0.5f;
	private float accum = 0; 
	private int frames = 0; 
	private float timeleft; 
	private Text mFps;
	
	void Awake()
	{
		mFps = GetComponent<Text>();
	}
	
	void Start()
	{
		timeleft = updateInterval;
	}
	
	void Update()
	{
		timeleft -= Time.deltaTime;
		// Each frame adds its instantaneous rate scaled by timeScale.
		accum += Time.timeScale/Time.deltaTime;
		++frames;
		
		if( timeleft <= 0.0 ) 
		{
			float fps = accum/frames;
			mFps.text = string.Format("{0:F2} FPS", fps) + "\nTime: " + Helper.ToTime(Time.time);
			mFps.color = fps < 10.0f ? Color.red : fps < 30.0f ? Color.yellow : Color.green;
			
			timeleft = updateInterval;
			accum = 0.0f;
			frames = 0;
		}
	}
}
