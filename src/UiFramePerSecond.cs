using UnityEngine;
using UnityEngine.UI;

public class UiFramePerSecond : MonoBehaviour
{
	public float updateInterval = 0.5f;

	private float accum = 0; // FPS accumulated over the interval
	private int frames = 0; // Frames drawn over the interval
	private float timeleft; // Left time for current interval

	public string fps;

	Text lb_fps;

	void Start()
	{
		lb_fps = GetComponent<Text>();

		timeleft = updateInterval;
	}

	void Update()
	{
		// A paused frame (time scale 0) has no rate to add.
		if(Time.deltaTime <= 0f) { return; }
		timeleft -= Time.deltaTime;
		// timeScale divided by the frame time is that frame's rate; the readout shows the mean
		// over the interval, for example 30 samples of 60 give 60.00.
		accum += Time.timeScale / Time.deltaTime;
		++frames;

		if(timeleft <= 0.0f)
		{
			fps = (accum / frames).ToString("f2");
			lb_fps.text = fps;
			timeleft = updateInterval;
			accum = 0.0F;
			frames = 0;
		}
	}
}
