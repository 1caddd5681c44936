/// <summary>
/// Shows the game score while playing with a level loaded, and redraws only when the score changes.
/// With a GUIText it writes the score as text. Without one it lays this object out as a
/// screen-corner icon instead, and hides it by moving it to y -1 when not playing.
/// </summary>
[System.Serializable]
public class CoinCount : UnityEngine.MonoBehaviour
{
    private int lastCoins;
	public CoinCount()
	{
		// -1 can never be a real score, so the first playing frame, and the first after a stop,
		// always refreshes the display.
		lastCoins = -1;
	}

	public void Start()
	{
	}

	public void Update()
	{
		if (GameManager.singleton.isPlaying && GameManager.singleton.isLoaded)
		{
			int score = GameManager.singleton.score;
			if (score != lastCoins)
			{
				if (guiText != null)
				{
					// Pads to four digits, so 42 shows as 0042.
					guiText.text = score.ToString("0000");
				}
				else
				{
					// Places the icon 40 pixels below the top and 150 from the right edge, in
					// viewport units. Height scale is the width scale times the aspect ratio, so
					// the icon is 64 pixels on each side.
					float vGap = (UnityEngine.Screen.height - 40f) / UnityEngine.Screen.height;
					transform.localPosition = new UnityEngine.Vector3(transform.localPosition.x, vGap, transform.localPosition.z);
					float hGap = (UnityEngine.Screen.width - 150f) / UnityEngine.Screen.width;
					transform.localPosition = new UnityEngine.Vector3(hGap, transform.localPosition.y, transform.localPosition.z);
					float iconWidth = 64f / UnityEngine.Screen.width;
					transform.localScale = new UnityEngine.Vector3(iconWidth, transform.localScale.y, transform.localScale.z);
					float vertScale = transform.localScale.x * UnityEngine.Screen.width / UnityEngine.Screen.height;
					transform.localScale = new UnityEngine.Vector3(transform.localScale.x, vertScale, transform.localScale.z);
				}
				lastCoins = score;
			}
		}
		else if (guiText != null)
		{
			guiText.text = string.Empty;
			lastCoins = -1;
		}
		else
		{
			lastCoins = -1;
			transform.localPosition = new UnityEngine.Vector3(transform.localPosition.x, -1, transform.localPosition.z);
		}
	}

	public void Main()
	{
	}
}
