using UnityEngine;

[System.Serializable]
public class FramesPerSecond : MonoBehaviour {
	public float updateInterval = 0.5f;
	
	private float accum=0; // FPS accumulated over the interval
	private int frames=0; // Frames drawn over the interval
	private float timeleft; // Left time for current interval

	public virtual void Start()
	{
		// Without a GUIText the script disables itself.
		if( !GetComponent( typeof(GUIText)) )
		{
			print ("FramesPerSecond needs a GUIText component!");
			enabled = false;
			return;
		}
		timeleft = updateInterval;  
	}

	public virtual void Update()
	{
		timeleft -= Time.deltaTime;
		// Each frame adds its instantaneous rate, so deltaTime 0.02 at timeScale 1 adds 50; the
		// readout averages these over the interval.
		accum += Time.timeScale/Time.deltaTime;
		++frames;

		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0.0f )
		{
			// display two fractional digits (f2 format)
			float fps = accum/frames;
			string format = string.Format("{0:F2}",fps);
			guiText.text = ""+format;
			timeleft = updateInterval;
			accum = 0.0f;
			frames = 0;
		}
	}
}
