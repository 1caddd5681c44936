/*
 * Spawns the gm prefab at start unless a GameManager singleton already exists.
 */
using UnityEngine;

[System.Serializable]
public class GameManagerLauncher : MonoBehaviour
{
	public GameObject gm;
	public GameManagerLauncher () {}
	public void Start () {
		if(GameManager.singleton == null)
			Instantiate(gm);
	}
	public void Main () {}
}
