/*
 * Lights up once when a Ball first hits it: plays its audio, destroys switchWall and fades the
 * shared material from grey to full colour; DeActivate, also run on each level load, resets the
 * flag and colours.
 */
using UnityEngine;
using System.Collections;

public class ChrystalSwitch : MonoBehaviour
{
	public GameObject switchWall;
	public Color col;
	public bool activated = false;

	public void DeActivate()
	{
		activated = false;
		renderer.sharedMaterial.SetColor("_Color", Color.gray);
		renderer.sharedMaterial.SetColor("_ReflectColor", col*0.15f);
		renderer.sharedMaterial.SetColor("_SpecColor", Color.black);
	}

	public void OnLevelWasLoaded()
	{
		DeActivate();
	}

	public IEnumerator OnCollisionEnter(Collision coll)
	{
		
		if(coll.collider.GetComponent(typeof(Ball)) != null && !activated) 
        {
        	activated = true;
        	if(audio)
        		audio.Play();
        	
        	if(switchWall)
    			Destroy(switchWall);
        	
        	// 50 steps of 0.04 s take about two seconds; i/50 ends at 0.98, just short of the full
        	// colours.
        	for(int i= 0; i<50; i++)
            {
            	renderer.sharedMaterial.SetColor("_Color", Color.Lerp(Color.gray, Color.white, i/50f));
            	renderer.sharedMaterial.SetColor("_ReflectColor", Color.Lerp(col*0.15f, col, i/50f));
            	renderer.sharedMaterial.SetColor("_SpecColor", Color.Lerp(Color.black , Color.white, i/50f));
            	yield return new WaitForSeconds(0.04f);
            }
        }
    }
}
