//Attach this script as a Component of the FPS Text
using UnityEngine;

public class FPS : MonoBehaviour
{
	public float updateInterval = 0.5f;

	private static float staticAccum;
	private static float staticFrames;

	private static bool			isCounting = false; 


	public static float averagedFPS
	{
		get { return staticAccum / staticFrames; }
		
	}

	public static void StartAverage()
	{
		isCounting = true;
	}

	public static void StopAverage()
	{
		isCounting = false;
	}


	public static void ResetAverage()
	{
		staticAccum = staticFrames = 0;
	}


	private float accum; 
	private int frames; 
	private float timeleft; 
	
	private GUIText cachedGUIText;
	
	void Start()
	{
		cachedGUIText = GetComponent<GUIText>();
		timeleft = updateInterval;
	}
	
	void Update()
	{
		// The per-frame value is the instantaneous rate, 1 / unscaled frame time. The interval
		// value is the mean of these rates, not frames divided by elapsed time. For example,
		// frames of 0.02 s and 0.04 s give 50 and 25, which average to 37.5.
		timeleft -= Time.unscaledDeltaTime;
		accum += 1.0f / Time.unscaledDeltaTime;
		++frames;

		// The static totals grow only between StartAverage and StopAverage. averagedFPS is 0/0,
		// which is NaN, until at least one frame has been counted after ResetAverage.
		if(isCounting)
		{
			staticAccum += 1.0f / Time.unscaledDeltaTime;
			staticFrames++;
		}

		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0.0 )
		{
			// display two fractional digits (f2 format)
			float fps = accum/frames;

			if(cachedGUIText)
			{
				string format = System.String.Format("{0:F2} FPS", fps);
				GetComponent<GUIText>().text = format;
				
				// Colour bands: below 10 is red, 10 up to just under 30 is yellow, and 30 or above
				// is green.
				if(fps < 10)
					GetComponent<GUIText>().color = Color.red;
				else 
					if(fps < 30)
						GetComponent<GUIText>().color = Color.yellow;
					else
						GetComponent<GUIText>().color = Color.green;
			}
			// Reset counters
			timeleft = updateInterval;
			accum = 0.0f;
			frames = 0;
		}
	}
}
