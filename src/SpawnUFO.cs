/*
 * Runs a one-time cutscene when a Ball enters the trigger. The ball is frozen, the camera is moved
 * by hand, and lines are shown in the player's language through Ball.Say and a spawned Bubble
 * while the skybox tint darkens. Holding Return sets one shared skip flag that cuts short each
 * later wait. The UFO is then spawned, the camera pans back and forth, and the ball is handed back
 * to physics with a jump.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SpawnUFO : MonoBehaviour {
	public GameObject ufo;
	public Vector3 ufoPos;
	public Transform chatPos;
	public GameObject chatPartner;
	public GameObject bubble;
	public GameObject bubbleHook;
	
	private bool activated = false;
	
	public void Awake () {
		((Skybox)Camera.main.GetComponent(typeof(Skybox))).material.SetColor("_Tint", new Color( 0.8f, 0.8f, 0.8f, 1 ));
	}
	
	public IEnumerator OnTriggerEnter ( Collider coll  ) {
		// activated is set before the first yield, so the sequence runs once and any later Ball
		// entry returns at once.
		if( activated || coll.transform.GetComponent(typeof(Ball)) == null )
			yield break;
			
		bool skip = false;
		int t;
		GameObject bubbleObj = null;
		
		// The ShowPath object is hidden during the scene and shown again just before the ball is
		// released.
		GameObject showPathObj = ((Component)Object.FindObjectOfType(typeof(ShowPath))).gameObject;
		if(showPathObj) showPathObj.active = false;
		activated = true;
		
		
		
		// The ball is parked at chatPos with physics turned off; isKinematic is cleared again
		// after the camera pans.
		coll.transform.position = chatPos.position;
		coll.transform.rotation = Quaternion.Euler( 0, 90, 0);
		coll.rigidbody.velocity = Vector3.zero;
		coll.rigidbody.isKinematic = true; 
		((Ball)coll.transform.GetComponent(typeof(Ball))).Talk(4);
		
		// 50 steps of 0.3 at 0.02 s move the camera 15 units along +z in about one second.
		for(t = 0; t < 50; t++) {
			Vector3 camPos = Camera.main.transform.position;
			camPos.z += 0.3f;
			Camera.main.transform.position = camPos;
			yield return new WaitForSeconds(0.02f);
		}
		
		int lang = GameManager.singleton.language;
		if(lang == 0) ((Ball)coll.transform.GetComponent(typeof(Ball))).Say("What a nice day!", 2);
		else if(lang == 1) ((Ball)coll.transform.GetComponent(typeof(Ball))).Say("Was für ein herrlicher Tag!", 2);
		else if(lang == 2) ((Ball)coll.transform.GetComponent(typeof(Ball))).Say("Quelle belle journée", 2);
		
		// Waits up to 400 physics steps. Once Return sets skip, every later dialogue wait ends at
		// once.
		for(t = 0; t<400; t++) {
			if(!skip){
				yield return new WaitForFixedUpdate();
				if(Input.GetKey("return")) skip = true;
			} else break;
		}
		// bubbleObj stays null if skip was set before this point. The later !skip blocks only run
		// when it was never set, so they always find a bubble.
		if( !skip ) {
			chatPartner.animation.Play("talk");
		
			bubbleObj = (GameObject)Object.Instantiate( bubble );
			Vector3 bubblePos = bubbleObj.transform.position;
			bubblePos.x = 10000;
			bubbleObj.transform.position = bubblePos;
			((Bubble)bubbleObj.GetComponent(typeof(Bubble))).hookObject = bubbleHook;
			((Bubble)bubbleObj.GetComponent(typeof(Bubble))).timeToLive = 12;
			
			lang = GameManager.singleton.language;
			if(lang == 0) ((Bubble)bubbleObj.GetComponent(typeof(Bubble))).SetText("Yes. but not for long!");
			else if(lang == 1) ((Bubble)bubbleObj.GetComponent(typeof(Bubble))).SetText("Ja, aber nicht mehr lange!");
			else if(lang == 2) ((Bubble)bubbleObj.GetComponent(typeof(Bubble))).SetText("Oui, mais pas pour longtemps.");
			
			
			for(t = 0; t<400; t++) {
				if(!skip){
					yield return new WaitForFixedUpdate();
					if(Input.GetKey("return")) skip = true;
				} else break;
			}
		}
		if(!skip) {
			lang = GameManager.singleton.language;
			if(lang == 0) ((Bubble)bubbleObj.GetComponent(typeof(Bubble))).SetText("Space aliens are abducting our people!");
			else if(lang == 1) ((Bubble)bubbleObj.GetComponent(typeof(Bubble))).SetText("Aliens entführen unsere Freunde");
			else if(lang == 2) ((Bubble)bubbleObj.GetComponent(typeof(Bubble))).SetText("Des extra-terrestres kidnappent nos amis!");
			
			// Green stays 0.8 while t<400. Blue falls from 0.8 toward 0, so t=200 gives 0.4. A
			// skip here does not break the loop; it only stops the waiting, so the tint still
			// reaches its end value.
			for(t = 0; t<400; t++) {
				((Skybox)Camera.main.GetComponent(typeof(Skybox))).material.SetColor("_Tint", new Color( 0.8f, 0.4f + 0.4f * Mathf.Clamp01( 2-t*0.0025f ), 0.8f * (1-t*0.0025f), 1 ));
				if(!skip){
					yield return new WaitForFixedUpdate();
					if(Input.GetKey("return")) skip = true;
				}
			}
		}
		// The escape hint still appears after a skip, as long as the bubble was created.
		if(bubbleObj != null){
			lang = GameManager.singleton.language;
			if(lang == 0) ((Bubble)bubbleObj.GetComponent(typeof(Bubble))).SetText("You must seek safety! Escape to the right.");
			else if(lang == 1) ((Bubble)bubbleObj.GetComponent(typeof(Bubble))).SetText("Schnell, bringe dich in Sicherheit! Flüchte nach rechts!");
			else if(lang == 2) ((Bubble)bubbleObj.GetComponent(typeof(Bubble))).SetText("Vite - sauve toi à droite");
			
		}
		// t goes on from 400. Green falls from 0.8 to 0.4 (t=600 gives 0.6) and blue clamps at 0.
		// This runs even after a skip, so the scene ends on the same tint.
		for(t = 400; t<800; t++) {
			((Skybox)Camera.main.GetComponent(typeof(Skybox))).material.SetColor("_Tint", new Color( 0.8f, 0.4f + 0.4f * Mathf.Clamp01( 2-t*0.0025f ), 0.8f * Mathf.Clamp01( 1-t*0.0025f ), 1 ));
			if(!skip){
				yield return new WaitForFixedUpdate();
				if(Input.GetKey("return")) skip = true;
			}
		}
		if(!skip) {
			lang = GameManager.singleton.language;
			if(lang == 0) ((Bubble)bubbleObj.GetComponent(typeof(Bubble))).SetText("Here they come!\nMove Fast!!!");
			else if(lang == 1) ((Bubble)bubbleObj.GetComponent(typeof(Bubble))).SetText("Da kommen Sie! Schnell, beeil Dich! Im Baumstamm bist du sicher!");
			else if(lang == 2) ((Bubble)bubbleObj.GetComponent(typeof(Bubble))).SetText("Ils arrivent! Grouille! Dans le tronc d'arbre tu es en sécurité.");
			
			for(t = 0; t<400; t++) {
				if(!skip){
					yield return new WaitForFixedUpdate();
					if(Input.GetKey("return")) skip = true;
				} else break;
			}
		}
		
		audio.Stop();
		Camera.main.audio.enabled = true;
		
		((BallFollow)Camera.main.GetComponent(typeof(BallFollow))).Start();
		
		
		Instantiate( ufo, ufoPos, Quaternion.Euler(0, 90, 0 ) );
		
		// 400 steps of 0.4125 move the camera 165 units back along z.
		for(t = 0; t<400; t++) {
			Vector3 camPos = Camera.main.transform.position;
			camPos.z -= 0.4125f;
			Camera.main.transform.position = camPos;
			yield return new WaitForFixedUpdate();
		}
		
		// BallFollow stays off for the half-second pause and the 100-unit forward pan (400 times
		// 0.25). It is enabled again afterwards.
		MonoBehaviour ballFollow = (MonoBehaviour)Camera.main.GetComponent(typeof(BallFollow));
		ballFollow.enabled = false;
		yield return new WaitForSeconds(0.5f);
		
		for(t = 0; t<400; t++) {
			Vector3 camPos = Camera.main.transform.position;
			camPos.z += 0.25f;
			Camera.main.transform.position = camPos;
			yield return new WaitForFixedUpdate();
		}
		
		ballFollow.enabled = true;
		
		coll.rigidbody.isKinematic = false;
		
		((Ball)coll.transform.GetComponent(typeof(Ball))).Jump();
		
		if(showPathObj) showPathObj.active = true;
		
		// The last 100 steps of 0.5 push the camera 50 units along +z after the ball has been
		// freed.
		for(t = 0; t<100; t++) {
			Vector3 camPos = Camera.main.transform.position;
			camPos.z += 0.5f;
			Camera.main.transform.position = camPos;
			yield return new WaitForFixedUpdate();
		}

	}

}
