// Stand-in for the two image effects of the engine's standard assets that the scripts look up:
// components with the members the scripts set; nothing is drawn.
[System.Serializable]
public class BlurEffect : UnityEngine.MonoBehaviour
{
}

[System.Serializable]
public class MotionBlur : UnityEngine.MonoBehaviour
{
	public float blurAmount;
}
