/*
 * Lets the player draw a pad with the mouse. Pressing sets startPos and dragging sets endPos, both
 * from raycasts on layer 8 made while ClickPlane is briefly active. Update finds the JumpPad or
 * StickPaddle pad that GameManager.stickyPaddle selects and climbs to its root. It moves the pad
 * to startPos, then turns and stretches it along startPos minus endPos. oldStartPos and oldEndPos
 * hold the values last applied, so the pad changes only when they change.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[System.Serializable]
public class PadMaker : MonoBehaviour
{
    public Vector3 startPos;
    private Vector3 oldStartPos;
    private Vector3 oldEndPos;
    public Vector3 endPos;
    private Vector3 startCamPos;
    /// <summary>
    /// ClickPlane stays inactive except around the mouse raycasts, so it catches only those rays.
    /// </summary>
    public static GameObject clickPlane;
    private Transform pad;
    public float minSize;
    public float maxSize;
    public bool didPlacePad;
    public PadMaker () {
        startPos = new Vector3(100, 100, 100);
        minSize = 1;
        maxSize = 10;
        didPlacePad = false;
    }
    public void Start () {
        clickPlane = GameObject.Find("ClickPlane");
        clickPlane.active = false;
        guiTexture.enabled = true;
    }
    public void OnMouseDown () {
        if (enabled) {
		    clickPlane.active = true;
		    Ray ray;
		    ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		    RaycastHit hit;
		    if (Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << 8)) {
			    startPos = hit.point;
			    startPos.z = 0;
			    endPos = startPos;
			    // The camera position at press time lets the drag compensate for camera movement.
			    startCamPos = Camera.main.transform.position;
		    }
		    Screen.showCursor = false;
		    clickPlane.active = false;
		}
	}
	public void OnLevelWasLoaded () {
		enabled = true;
		didPlacePad = false;
	}
	public void OnMouseDrag () {
        if (enabled) {
		    clickPlane.active = true;
		    Ray ray;
		    ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		    RaycastHit hit;
		    Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << 8);
		    endPos = hit.point;
		    endPos.z = 0;
		    // The drag end is shifted back by the camera's movement since the press. If the camera
		    // moved 3 units right, endPos.x drops by 3.
		    endPos.x = endPos.x - (Camera.main.transform.position.x - startCamPos.x);
		    endPos.y = endPos.y - (Camera.main.transform.position.y - startCamPos.y);
		    clickPlane.active = false;
		}
	}
	public void OnMouseUp () {
        if (enabled) {
            Screen.showCursor = true;
		    didPlacePad = true;
        }
	}
	public void Update () {
		// The pad is cached. Update does nothing until a JumpPad exists.
		if (! pad) {
			object go = FindObjectOfType(typeof(JumpPad));
			if (RuntimeServices.ToBool(go))
				pad = (Transform)RuntimeServices.Coerce(RuntimeServices.GetProperty(go, "transform"), typeof(Transform));
			else 
				return;
		}
		// Switches between the JumpPad and StickPaddle objects. The inactive one is parked far
		// away at 10000. Resetting oldStartPos and oldEndPos makes the new pad take startPos, and
		// the drawn angle and length, on this frame.
		if (GameManager.singleton.stickyPaddle) {
			if (RuntimeServices.ToBool(pad.GetComponentInChildren(typeof(JumpPad)))) {
				pad.position = new Vector3(10000, 10000, 10000);
				pad = (Transform)RuntimeServices.Coerce(RuntimeServices.GetProperty(FindObjectOfType(typeof(StickPaddle)), "transform"), typeof(Transform));
				oldStartPos = new Vector3(10000, 10000, 10000);
				oldEndPos = oldStartPos;
			}
		} else {
			if (RuntimeServices.ToBool(pad.GetComponentInChildren(typeof(StickPaddle)))) {
				pad.position = new Vector3(10000, 10000, 10000);
				pad = (Transform)RuntimeServices.Coerce(RuntimeServices.GetProperty(FindObjectOfType(typeof(JumpPad)), "transform"), typeof(Transform));
				oldStartPos = new Vector3(10000, 10000, 10000);
				oldEndPos = oldStartPos;
			}
		}
		// Climbing to the root makes the whole pad hierarchy move, turn and scale together.
		while (pad.parent)
			pad = pad.parent;
		if (startPos != oldStartPos)
			pad.position = startPos;
		if (endPos != oldEndPos) {
			Vector3 dir;
			dir = startPos - endPos;
			float size;
			// The length is clamped to minSize..maxSize, so with defaults a 0.3 drag gives 1 and a
			// 15 drag gives 10. Atan2 turns the pad's x axis to point from endPos toward startPos.
			size = Mathf.Clamp(dir.magnitude, minSize, maxSize);
			float angle;
			angle = Mathf.Rad2Deg * Mathf.Atan2(dir.y, dir.x);
			pad.eulerAngles = new Vector3(0, 0, angle);
			Vector3 scale;
			scale = pad.localScale;
			scale.x = size;
			pad.localScale = scale;
		}
		oldStartPos = startPos;
		oldEndPos = endPos;
	}
	public void Main () {}
}
