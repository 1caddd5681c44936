/// <summary>
/// Shows the average frames per second in a GUIText every updateInterval seconds, and turns itself
/// off at Start if there is no GUIText.
/// </summary>
[System.Serializable]
public class FPS : UnityEngine.MonoBehaviour
{
    public float updateInterval;
    private float accum;
    private int frames;
    private float timeleft;
	public FPS()
	{
		updateInterval = 0.5f;
		accum = 0f;
		frames = 0;
	}

	public void Start()
	{
		if (!guiText)
		{
			UnityEngine.MonoBehaviour.print("FramesPerSecond needs a GUIText component!");
			enabled = false;
		}
		else
		{
			timeleft = updateInterval;
		}
	}

	public void Update()
	{
		timeleft -= UnityEngine.Time.deltaTime;
		// Sums timeScale divided by frame time for each frame; dividing by the frame count gives
		// the mean, so steady 60 fps shows 60.00.
		accum += UnityEngine.Time.timeScale / UnityEngine.Time.deltaTime;
		frames++;
		if (!(timeleft > 0f))
		{
			guiText.text = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, (accum / frames).ToString("f2"));
			timeleft = updateInterval;
			accum = 0f;
			frames = 0;
		}
	}

	public void Main()
	{
	}
}
