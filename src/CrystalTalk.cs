/*
 * Runs a one-time scripted conversation when a Ball enters this trigger. The ball is pinned at
 * chatPos and made kinematic, the ShowPath object is hidden and the main camera slides forward.
 * Then GameManager.singleton.language picks the script: the ball says a line, chatPartner plays
 * its talk animation, and a spawned bubble hooked to bubbleHook shows a series of texts. Each line
 * waits up to 600 fixed updates, and pressing return skips all remaining waits. Afterwards the
 * camera slides back, the path returns, and the ball is released and made to jump.
 */
using UnityEngine;
using System.Collections;

public class CrystalTalk : MonoBehaviour
{
    public Transform chatPos;
    public GameObject chatPartner;

    public GameObject bubble;
    public GameObject  bubbleHook;
    /// <summary>
    /// Set as soon as a Ball enters and never cleared, so the conversation runs only once per
    /// instance; other colliders leave it false.
    /// </summary>
    private bool activated = false;

    /// <summary>
    /// Tints the skybox material on the main camera to 80% grey at startup, whether or not a
    /// conversation ever runs.
    /// </summary>
    public void Awake()
    {
        ((Skybox)Camera.main.GetComponent(typeof(Skybox))).material.SetColor("_Tint", new Color(0.8f,0.8f,0.8f,1f));
    }

    /// <summary>
    /// Runs as a coroutine, so each yield below spreads the scene over many physics steps while the
    /// rest of the game keeps updating.
    /// </summary>
    public IEnumerator OnTriggerEnter(Collider coll)
    {

        if(!activated)
        {
            if(coll.transform.GetComponent(typeof(Ball)) != null) 
            {	
                bool keyPressed = false;
                int i;
                activated = true;
                
                // Snaps the ball to chatPos with 90 degrees of yaw, stops it and makes it
                // kinematic so physics cannot move it during the talk; this is undone only at the
                // end.
                coll.transform.position = chatPos.position;
                coll.transform.rotation = Quaternion.Euler(0, 90, 0);
                coll.rigidbody.velocity = Vector3.zero;
                coll.rigidbody.isKinematic = true;
                // Hidden while talking and shown again after the camera returns.
                GameObject pathObject = ((ShowPath)Object.FindObjectOfType(typeof(ShowPath))).gameObject;
                pathObject.active = false;
               
                ((Ball)coll.transform.GetComponent(typeof(Ball))).Talk(0.1f);
                // 200 fixed steps of 0.05 move the camera 10 units forward along z.
                for(i=0; i<200; i++)
                {
					Vector3 camPos = Camera.main.transform.position;
					camPos.z = camPos.z + 0.05f;
					Camera.main.transform.position = camPos;
                    yield return new WaitForFixedUpdate();
				}
               ((Ball)coll.transform.GetComponent(typeof(Ball))).Talk(3);
                
				// Values 0, 1 and 2 each choose a script of the same shape; any other value skips
				// straight to the camera pull-back, with no bubble and no talk animation.
				if (GameManager.singleton.language == 0)
				{        
	                ((Ball)coll.transform.GetComponent(typeof(Ball))).Say("Hello Friend!", 3);

	               // Wait pattern used after every line: up to 600 fixed updates, which is 12
	               // seconds at a 0.02 s fixed step. Once return is seen, keyPressed stays true
	               // for the rest of the scene, so this and every later loop run through without
	               // yielding and the remaining texts are set almost at once, leaving the last one
	               // shown.
	               for(i=0; i<600; i++)
	               {
	                  if(!keyPressed)
	                  	yield return new WaitForFixedUpdate();
	                  if(Input.GetKey("return")) keyPressed = true;
	               }
	                
	               // Stopped only after the camera pull-back.
	               chatPartner.animation.Play("talk");
	                
	               // The bubble is created at x = 10000 and given bubbleHook and a 12-second
	               // timeToLive before its first text; the same instance is reused for each later
	               // line.
	               GameObject o = (GameObject)Instantiate(bubble);
	               Vector3 bubblePos = o.transform.position;
	               bubblePos.x = 10000;
	               o.transform.position = bubblePos;
	               ((Bubble)o.GetComponent(typeof(Bubble))).hookObject = bubbleHook;
	               ((Bubble)o.GetComponent(typeof(Bubble))).timeToLive = 12f;
	               ((Bubble)o.GetComponent(typeof(Bubble))).SetText("I've been seeking\ncover in this\ncave.");
	               
	               for(i=0; i<600; i++)
	               {
	                  if(!keyPressed)
	                  	yield return new WaitForFixedUpdate();
	                  if(Input.GetKey("return")) keyPressed = true;
	               }
	               ((Bubble)o.GetComponent(typeof(Bubble))).SetText("Space aliens came\nand took my\nfriends.");
	               for(i=0; i<600; i++)
	               {
	                  if(!keyPressed)
	                  	yield return new WaitForFixedUpdate();
	                  if(Input.GetKey("return")) keyPressed = true;
	               }
	               
	               ((Bubble)o.GetComponent(typeof(Bubble))).SetText("If you want to be\nsave, best head\ninto the cave.");
	               for(i=0; i<600; i++)
	               {
	                  if(!keyPressed)
	                  	yield return new WaitForFixedUpdate();
	                  if(Input.GetKey("return")) keyPressed = true;
	               }
	               
	               ((Bubble)o.GetComponent(typeof(Bubble))).SetText("Touch the big crystal\nto open the gate\nof the same color.");
	               for(i=0; i<600; i++)
	               {
	                  if(!keyPressed)
	                  	yield return new WaitForFixedUpdate();
	                  if(Input.GetKey("return")) keyPressed = true;
	               }
	           }
	           else if(GameManager.singleton.language == 1) 
	           {
                    ((Ball)coll.transform.GetComponent(typeof(Ball))).Say("Hallo Freund!", 3);

					// Same steps as the language 0 branch: ball line, wait, talk animation, then
					// one bubble whose text changes after each wait.
					for(i=0; i<600; i++)
	               {
	                  if(!keyPressed)
	                  	yield return new WaitForFixedUpdate();
	                  if(Input.GetKey("return")) keyPressed = true;
	               }
	                
	               chatPartner.animation.Play("talk");
	                
	               GameObject o = (GameObject)Instantiate(bubble);
	               Vector3 bubblePos = o.transform.position;
	               bubblePos.x = 10000;
	               o.transform.position = bubblePos;
	               ((Bubble)o.GetComponent(typeof(Bubble))).hookObject = bubbleHook;
	               ((Bubble)o.GetComponent(typeof(Bubble))).timeToLive = 12f;
	               ((Bubble)o.GetComponent(typeof(Bubble))).SetText("Ein Ufo hat meine Freunde entführt.");
	               
	               for(i=0; i<600; i++)
	               {
	                  if(!keyPressed)
	                  	yield return new WaitForFixedUpdate();
	                  if(Input.GetKey("return")) keyPressed = true;
	               }
	               ((Bubble)o.GetComponent(typeof(Bubble))).SetText("Ich hab mich in die Minen geflüchtet.");
	               for(i=0; i<600; i++)
	               {
	                  if(!keyPressed)
	                  	yield return new WaitForFixedUpdate();
	                  if(Input.GetKey("return")) keyPressed = true;
	               }
	               
	               ((Bubble)o.GetComponent(typeof(Bubble))).SetText("Hier unten bist du vor dem Ufo sicher.");
	               for(i=0; i<600; i++)
	               {
	                  if(!keyPressed)
	                  	yield return new WaitForFixedUpdate();
	                  if(Input.GetKey("return")) keyPressed = true;
	               }
	               
	               ((Bubble)o.GetComponent(typeof(Bubble))).SetText("Um die Schranke zu öffnen, musst du den passenden Riesenkristall berühren.");
	               for(i=0; i<600; i++)
	               {
	                  if(!keyPressed)
	                  	yield return new WaitForFixedUpdate();
	                  if(Input.GetKey("return")) keyPressed = true;
	               }
	           }
	           
	           else if(GameManager.singleton.language == 2) 
	           {
                    ((Ball)coll.transform.GetComponent(typeof(Ball))).Say("Bonjour! ", 3);

					// Same layout again for language 2.
					for(i=0; i<600; i++)
	               {
	                  if(!keyPressed)
	                  	yield return new WaitForFixedUpdate();
	                  if(Input.GetKey("return")) keyPressed = true;
	               }
	                
	               chatPartner.animation.Play("talk");
	                
	               GameObject o = (GameObject)Instantiate(bubble);
	               Vector3 bubblePos = o.transform.position;
	               bubblePos.x = 10000;
	               o.transform.position = bubblePos;
	               ((Bubble)o.GetComponent(typeof(Bubble))).hookObject = bubbleHook;
	               ((Bubble)o.GetComponent(typeof(Bubble))).timeToLive = 12f;
	               ((Bubble)o.GetComponent(typeof(Bubble))).SetText("Un OVNI a kidnappé mes copains.");
	               
	               for(i=0; i<600; i++)
	               {
	                  if(!keyPressed)
	                  	yield return new WaitForFixedUpdate();
	                  if(Input.GetKey("return")) keyPressed = true;
	               }
	               ((Bubble)o.GetComponent(typeof(Bubble))).SetText("Je me suis sauvé dans les mines, là-bas je suis sur de l'OVNI.");
	               for(i=0; i<600; i++)
	               {
	                  if(!keyPressed)
	                  	yield return new WaitForFixedUpdate();
	                  if(Input.GetKey("return")) keyPressed = true;
	               }
	               
	               ((Bubble)o.GetComponent(typeof(Bubble))).SetText("Si tu es dans les mines, fais attention, car il y a des cristaux méchants.");
	               for(i=0; i<600; i++)
	               {
	                  if(!keyPressed)
	                  	yield return new WaitForFixedUpdate();
	                  if(Input.GetKey("return")) keyPressed = true;
	               }
	               
	               ((Bubble)o.GetComponent(typeof(Bubble))).SetText("Pour passer la barrière, tu dois toucher le cristal géant en-dessous de nous, et elle s'ouvrira");
	               for(i=0; i<600; i++)
	               {
	                  if(!keyPressed)
	                  	yield return new WaitForFixedUpdate();
	                  if(Input.GetKey("return")) keyPressed = true;
	               }
	           }
	           
	           
                // 50 steps of 0.2 pull the camera back 10 units along z, undoing the earlier
                // forward slide, over about one second of 0.02 s waits.
                for(i=0; i<50; i++)
                {
					Vector3 camPos = Camera.main.transform.position;
					camPos.z = camPos.z - 0.2f;
					Camera.main.transform.position = camPos;
					yield return new WaitForSeconds(0.02f);
				}
                
                
               // Restores what the entry steps changed: path shown, partner animation stopped,
               // ball made non-kinematic and sent off with a jump whose animation plays once.
               // activated stays true, so re-entering does nothing.
               pathObject.active = true;
               chatPartner.animation.Stop();

               ((Ball)coll.transform.GetComponent(typeof(Ball))).rigidbody.isKinematic = false;
               ((Ball)coll.transform.GetComponent(typeof(Ball))).character.animation.wrapMode = WrapMode.Once;
               ((Ball)coll.transform.GetComponent(typeof(Ball))).Jump();
               
               yield break;
            }
        }
    
    }    
}
