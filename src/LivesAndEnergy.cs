/*
 * Each frame, the row of energy icons is rebuilt whenever its length differs from
 * GameManager.startEnergy, which counts as zero while not playing. Icons beyond the current energy
 * are dimmed. curEActive caches the energy last drawn, so alpha is rewritten only when energy
 * changes. The icons are parented to this object, and its animation restarts on every level load.
 */
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class LivesAndEnergy : MonoBehaviour
{
	public GameObject liveObject;
	private GameObject[] liveObjects;
	public GameObject energyObject;
	private GameObject[] energyObjects;
    public int curEActive;
	public LivesAndEnergy () { curEActive = 0;}
    public void OnLevelWasLoaded()
    {
        animation.Rewind();
        animation.Play();
    }
	public void Update () {
		float iconSize;
		// An icon is 64 pixels in viewport units. At 1280 px wide, iconSize = 0.05.
		iconSize = 64f / Screen.width;
		int numEnergies;
		numEnergies = GameManager.singleton.startEnergy;
		if (! GameManager.singleton.isPlaying)
			numEnergies = 0;
		int currentEnergies;
		currentEnergies = 0;
		if (! RuntimeServices.EqualityOperator(energyObjects, null))
			currentEnergies = energyObjects.Length;
		// Any change in count destroys every old icon and creates a new row. The row runs left to
		// right starting 0.7 icon widths in, with icons 1.1 widths apart, one icon below the top.
		if(currentEnergies != numEnergies) {
			if (! RuntimeServices.EqualityOperator(energyObjects, null))
				foreach (GameObject obj in energyObjects)
					Destroy(obj);
			energyObjects = new GameObject[numEnergies];
			for (int i = 0; i < numEnergies; i++) {
				energyObjects[i] = Instantiate(energyObject) as GameObject;
				energyObjects[i].transform.parent = transform;
				energyObjects[i].transform.localPosition = new Vector3(iconSize * (0.7f) + i * iconSize * 1.1f, 1 - iconSize, 0);
				Vector3 scale;
				scale = energyObjects[i].transform.localScale;
				scale.x = iconSize;
				energyObjects[i].transform.localScale = scale;
				scale = energyObjects[i].transform.localScale;
				// The y scale is the x scale times the aspect ratio, so each icon covers as many
				// pixels high as wide.
				scale.y = energyObjects[i].transform.localScale.x * Screen.width / Screen.height;
				energyObjects[i].transform.localScale = scale;
			}
		}

        if(curEActive != GameManager.singleton.energy)
        {
            for (int i = 0; i < numEnergies; i++)
            {
                // Icons below the current energy get alpha 0.5; the others get 0.1.
                float newAlpha = i < GameManager.singleton.energy ? 0.5f : 0.1f;
                Color c = energyObjects[i].guiTexture.color;
                c.a = newAlpha;
                energyObjects[i].guiTexture.color = c;
            }
            curEActive = GameManager.singleton.energy;
        }
	}
	public void Main () {}
}
