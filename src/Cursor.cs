[System.Serializable]
public class Cursor : UnityEngine.MonoBehaviour
{
	public Cursor()
	{
	}

	public void Update()
	{
		// Turns the mouse pixel position into viewport coordinates from 0 to 1.
		float vh = UnityEngine.Input.mousePosition.x / UnityEngine.Screen.width;
		transform.position = new UnityEngine.Vector3(vh, transform.position.y, transform.position.z);
		float vv = UnityEngine.Input.mousePosition.y / UnityEngine.Screen.height;
		transform.position = new UnityEngine.Vector3(transform.position.x, vv, transform.position.z);
	}

	public void Main()
	{
	}
}
