/// <summary>
/// Shows a bubble texture with a text label that follows the Ball on screen and then fades out.
/// Awake picks the text and starts the clock. LateUpdate sizes and anchors the texture, moves this
/// object to the hooked object's viewport point, fades it out and destroys it after timeToLive.
/// OnGUI draws the text from that same position.
/// </summary>
[System.Serializable]
public class Bubble : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// hookX and hookY are fractions of the bubble size that place the anchor inside the texture;
    /// with size 512 and hookX 0.22, the texture starts about 113 pixels left of the anchor.
    /// </summary>
    public float hookX;
    public float hookY;
    public float textX;
    public float textY;
    public float sizeX;
    public float sizeY;
    public float timeToLive;
    public UnityEngine.GameObject hookObject;
    public string startText;
    public MultiString multiText;
    public UnityEngine.GUISkin skin;
    public UnityEngine.GUISkin skinsmall;
    private string str;
    private float startTime;
	public Bubble()
	{
		hookX = 0.22f;
		hookY = 0.12f;
		textX = 0.05f;
		textY = 0.8f;
		sizeX = 512f;
		sizeY = 512f;
		timeToLive = 3f;
		startText = string.Empty;
		str = string.Empty;
	}

	public void Awake()
	{
		if (multiText != null)
		{
			SetText(multiText.GetString());
		}
		else
		{
			SetText(startText);
		}
		startTime = UnityEngine.Time.time;
	}

	public void SetText(string text)
	{
		str = text;
	}

	public void LateUpdate()
	{
		float age;
		guiTexture.pixelInset = new UnityEngine.Rect(guiTexture.pixelInset.x, guiTexture.pixelInset.y, sizeX, guiTexture.pixelInset.height);
		guiTexture.pixelInset = new UnityEngine.Rect(guiTexture.pixelInset.x, guiTexture.pixelInset.y, guiTexture.pixelInset.width, sizeY);
		guiTexture.pixelInset = new UnityEngine.Rect(-sizeX * hookX, guiTexture.pixelInset.y, guiTexture.pixelInset.width, guiTexture.pixelInset.height);
		guiTexture.pixelInset = new UnityEngine.Rect(guiTexture.pixelInset.x, -sizeY * hookY, guiTexture.pixelInset.width, guiTexture.pixelInset.height);
		if (hookObject == null && !Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityEngine.Object.FindObjectOfType(typeof(Ball)), null))
		{
			hookObject = (UnityEngine.GameObject)Boo.Lang.Runtime.RuntimeServices.Coerce(Boo.Lang.Runtime.RuntimeServices.GetProperty(UnityEngine.Object.FindObjectOfType(typeof(Ball)), "gameObject"), typeof(UnityEngine.GameObject));
		}
		if (hookObject != null)
		{
			transform.position = UnityEngine.Camera.main.WorldToViewportPoint(hookObject.transform.position);
			// Keeps the bubble from sliding below the bottom of the screen.
			if (transform.position.y < 0)
			{
				transform.position = new UnityEngine.Vector3(transform.position.x, 0, transform.position.z);
			}
			transform.position = new UnityEngine.Vector3(transform.position.x, transform.position.y, 0);
		}
		age = UnityEngine.Time.time - startTime;
		if (age > timeToLive - 0.5f)
		{
			// Alpha equals the time left, so it falls from 0.5 to 0 over the last half second.
			guiTexture.color = new UnityEngine.Color(guiTexture.color.r, guiTexture.color.g, guiTexture.color.b, timeToLive - age);
		}
		if (age > timeToLive)
		{
			UnityEngine.Object.Destroy(gameObject);
		}
	}

	public void OnGUI()
	{
		if (str.Length < 45)
		{
			UnityEngine.GUI.skin = skin;
		}
		else
		{
			UnityEngine.GUI.skin = skinsmall;
		}
		int vw = UnityEngine.Screen.width;
		int vh = UnityEngine.Screen.height;
		// GUI y runs down from the top, so the viewport y is flipped. The label is inset by textX
		// on each side and placed textY - hookY of the size above the anchor, for example 512 *
		// (0.8 - 0.12), about 348 pixels.
		UnityEngine.GUI.Label(new UnityEngine.Rect(vw * transform.position.x + sizeX * (textX - hookX), vh * (1 - transform.position.y) - sizeY * (textY - hookY), sizeX * (1 - 2 * textX), sizeY * (1 - 2 * (1 - textY))), str);
	}

	public void Main()
	{
	}
}
