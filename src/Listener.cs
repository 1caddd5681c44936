/*
 * Once a Ball is found, each frame while playing copies the ball's position and the main camera's
 * rotation onto this object. It searches for a Ball until one exists.
 */
using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable]
public class Listener : MonoBehaviour
{
    private Transform ball;
    public Listener() {}
	
	public void Update () {
		if (GameManager.singleton.isPlaying) {
            if (ball == null) {
                object ballGO;
                ballGO = FindObjectOfType(typeof(Ball));
                if(!RuntimeServices.EqualityOperator(ballGO, null))
                   ball = (Transform)RuntimeServices.Coerce(RuntimeServices.GetProperty(ballGO, "transform"), typeof(Transform));
            }
            if(ball) { 
		        transform.position = ball.position;
		        transform.rotation = Camera.main.transform.rotation;
            }
		}
	}
	public void Main () {}
}
