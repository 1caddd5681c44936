/// <summary>
/// Moves this object to the mouse position each frame, in 0 to 1 viewport units; on a screen 1920
/// pixels wide, mouse x 960 gives 0.5.
/// </summary>
[System.Serializable]
public class Cursor : UnityEngine.MonoBehaviour
{
	public Cursor()
	{
	}

	public void Update()
	{
		float viewX = UnityEngine.Input.mousePosition.x / UnityEngine.Screen.width;
		transform.position = new UnityEngine.Vector3(viewX, transform.position.y, transform.position.z);
		float viewY = UnityEngine.Input.mousePosition.y / UnityEngine.Screen.height;
		transform.position = new UnityEngine.Vector3(transform.position.x, viewY, transform.position.z);
	}

	public void Main()
	{
	}
}
