/// <summary>
/// Moves the camera with the Ball each frame while the game is playing. Update eases turnVelo
/// toward the ball's speed beyond a dead zone, sets motion blur from it, and places the camera by
/// one of three modes: free 2D offset, rate-limited follow or direct follow. In each mode the
/// camera trails the ball by an amount that grows with turnVelo. It can then aim at the ball,
/// squeeze x between the border objects read in Start, move y toward yScroll or at a constant rate,
/// and add shake.
/// </summary>
[System.Serializable]
public class BallFollow : UnityEngine.MonoBehaviour
{
    public float minTurnVelo;
    public float turnAngleFactor;
    public float baseBlur;
    public float maxBlur;
    public float turnBlurFactor;
    public bool allowFreeYScroll;
    public int ScrollSpeed;
    public bool respectLevelConstraints;
    public float constantYScroll;
    public int minY;
    public int maxY;
    public bool fixedAngle;
    public bool interpolate;
    public float shake;
    public float turnVelo;
    private UnityEngine.Vector2 relativeCamPos;
    private UnityEngine.Transform ball;
    public float yScroll;
    private float minX;
    private float maxX;
	public BallFollow()
	{
		minTurnVelo = 20f;
		turnAngleFactor = 2f;
		baseBlur = 0.2f;
		maxBlur = 1f;
		turnBlurFactor = 0.1f;
		allowFreeYScroll = false;
		ScrollSpeed = 100;
		respectLevelConstraints = true;
		constantYScroll = 0f;
		minY = -1000;
		maxY = 1000;
		fixedAngle = false;
		interpolate = false;
		shake = 0f;
		turnVelo = 0f;
		yScroll = 0f;
		minX = 0f;
		maxX = 0f;
	}

	public void Start()
	{
		UnityEngine.GameObject leftBorder = UnityEngine.GameObject.Find("LeftBorder");
		if (leftBorder != null)
		{
			minX = leftBorder.transform.position.x;
		}
		else
		{
			respectLevelConstraints = false;
		}
		UnityEngine.GameObject rightBorder = UnityEngine.GameObject.Find("RightBorder");
		if (rightBorder != null)
		{
			maxX = rightBorder.transform.position.x;
		}
		else
		{
			respectLevelConstraints = false;
		}
		if (audio != null && audio.enabled && GameManager.singleton != null && GameManager.singleton.isPlaying && GameManager.singleton.musicEnable)
		{
			audio.Play();
		}
	}

	public void ScrollUp()
	{
		yScroll += 20;
	}
	public void ScrollDown()
	{
		yScroll -= 20;
	}

	public void Update()
	{
		if (!GameManager.singleton.isPlaying)
		{
			return;
		}
		if (ball == null)
		{
			object obj = UnityEngine.Object.FindObjectOfType(typeof(Ball));
			if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(obj, null))
			{
				ball = (UnityEngine.Transform)Boo.Lang.Runtime.RuntimeServices.Coerce(Boo.Lang.Runtime.RuntimeServices.GetProperty(obj, "transform"), typeof(UnityEngine.Transform));
			}
		}
		if (ball != null)
		{
			float normalVelo;
			// A kinematic ball counts as standing still. Otherwise free mode uses the full speed,
			// and the other modes use only the x speed, keeping its sign.
			if (ball.rigidbody.isKinematic)
			{
				normalVelo = 0;
			}
			else if (allowFreeYScroll)
			{
				normalVelo = ball.rigidbody.velocity.magnitude;
			}
			else
			{
				normalVelo = ball.rigidbody.velocity.x;
			}
			// This is a dead zone; with minTurnVelo 20, a speed of 35 gives 15, -35 gives -15 and
			// 10 gives 0.
			if (UnityEngine.Mathf.Abs(normalVelo) < minTurnVelo)
			{
				normalVelo = 0;
			}
			else
			{
				normalVelo -= UnityEngine.Mathf.Sign(normalVelo) * minTurnVelo;
			}
			// turnVelo moves toward normalVelo at 2 units per second without overshoot; at
			// deltaTime 0.02 the step is 0.04, but if the gap is only 0.01 it moves exactly 0.01.
			float veloFract = UnityEngine.Mathf.Sign(normalVelo - turnVelo) * UnityEngine.Time.deltaTime * 2;
			if (UnityEngine.Mathf.Abs(veloFract) > UnityEngine.Mathf.Abs(normalVelo - turnVelo))
			{
				veloFract = normalVelo - turnVelo;
			}
			turnVelo += veloFract;
			object blur = this.GetComponent(typeof(MotionBlur));
			if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(blur, null))
			{
				// With the defaults, blur is 0.2 plus turnVelo times 0.1, held within 0 to 0.8. So
				// turnVelo 5 gives 0.7, 20 or more gives 1, and a negative turnVelo gives 0.2.
				Boo.Lang.Runtime.RuntimeServices.SetProperty(blur, "blurAmount", baseBlur + UnityEngine.Mathf.Clamp(turnVelo * turnBlurFactor, 0, maxBlur - baseBlur));
			}
			if (allowFreeYScroll)
			{
				float x;
				float y;
				if (!ball.rigidbody.isKinematic && turnVelo > 0)
				{
					x = ball.rigidbody.velocity.x / ball.rigidbody.velocity.magnitude;
					y = ball.rigidbody.velocity.y / ball.rigidbody.velocity.magnitude;
				}
				else
				{
					x = 0;
					y = 0;
				}
				// The target offset lies turnVelo * turnAngleFactor back along the ball's travel
				// direction; subtracting the current offset leaves the gap still to cover.
				UnityEngine.Vector2 relativeTargetCamPos = new UnityEngine.Vector2(-turnVelo * turnAngleFactor * x, -turnVelo * turnAngleFactor * y) - relativeCamPos;
				float magnitude = relativeTargetCamPos.magnitude;
				UnityEngine.Vector2 offset;
				if (magnitude > 0)
				{
					// The offset moves at 10 units per second and is capped at the remaining gap,
					// so it lands on the target instead of passing it.
					offset = relativeTargetCamPos * (1 / magnitude) * UnityEngine.Time.deltaTime * 10;
					if (offset.sqrMagnitude > relativeTargetCamPos.sqrMagnitude)
					{
						offset = relativeTargetCamPos;
					}
				}
				else
				{
					offset = UnityEngine.Vector2.zero;
				}
				relativeCamPos += offset;
				transform.position = new UnityEngine.Vector3(ball.position.x + relativeCamPos.x, transform.position.y, transform.position.z);
				transform.position = new UnityEngine.Vector3(transform.position.x, ball.position.y + relativeCamPos.y, transform.position.z);
				if (transform.position.y < minY)
				{
					transform.position = new UnityEngine.Vector3(transform.position.x, minY, transform.position.z);
				}
				if (transform.position.y > maxY)
				{
					transform.position = new UnityEngine.Vector3(transform.position.x, maxY, transform.position.z);
				}
			}
			else if (interpolate)
			{
				float targetX = ball.position.x - turnVelo * turnAngleFactor;
				// The position kept from the last frame was remapped into the borders below, so the
				// remap is undone before moving on from it.
				float lastX = transform.position.x;
				if (respectLevelConstraints)
				{
					lastX = minX + (lastX - minX - 10) * (maxX - minX) / (maxX - minX - 20);
				}
				float posDelta = targetX - lastX;
				// Follow speed is capped at 30 units per second, for example 0.6 units per frame
				// at deltaTime 0.02.
				posDelta = UnityEngine.Mathf.Clamp(posDelta, -UnityEngine.Time.deltaTime * 30f, UnityEngine.Time.deltaTime * 30f);
				transform.position = new UnityEngine.Vector3(lastX + posDelta, transform.position.y, transform.position.z);
			}
			else
			{
				// In direct follow, turnVelo 5 with turnAngleFactor 2 puts the camera 10 units
				// left of the ball.
				transform.position = new UnityEngine.Vector3(ball.position.x - turnVelo * turnAngleFactor, transform.position.y, transform.position.z);
			}
			if (!fixedAngle)
			{
				transform.LookAt(ball);
			}
			if (respectLevelConstraints)
			{
				// Squeezes x from the border span into one 10 units narrower on each side; with
				// minX 0 and maxX 100, 0 maps to 10, 50 to 50 and 100 to 90.
				transform.position = new UnityEngine.Vector3(minX + 10 + (maxX - minX - 20) * ((transform.position.x - minX) / (maxX - minX)), transform.position.y, transform.position.z);
			}
			if (!allowFreeYScroll)
			{
				transform.rotation = new UnityEngine.Quaternion(0, transform.rotation.y, transform.rotation.z, transform.rotation.w);
				if (constantYScroll == 0f)
				{
					// Height eases toward yScroll at ScrollSpeed units per second without passing
					// it; ScrollSpeed 100 at deltaTime 0.02 moves 2 units, or 1 if only 1 is left.
					float diffY = transform.position.y - yScroll;
					float yDelta = ScrollSpeed * UnityEngine.Time.deltaTime * UnityEngine.Mathf.Sign(diffY);
					transform.position = new UnityEngine.Vector3(transform.position.x, transform.position.y - UnityEngine.Mathf.Clamp(yDelta, -UnityEngine.Mathf.Abs(diffY), UnityEngine.Mathf.Abs(diffY)), transform.position.z);
				}
				else
				{
					transform.position = new UnityEngine.Vector3(transform.position.x, transform.position.y + constantYScroll * UnityEngine.Time.deltaTime, transform.position.z);
				}
				if (transform.position.y < minY)
				{
					transform.position = new UnityEngine.Vector3(transform.position.x, minY, transform.position.z);
				}
			}
			// Shake adds a fresh random offset of up to shake units each frame; the offset stays
			// in the position that the next frame reads back for y and for interpolated x.
			transform.position = transform.position + UnityEngine.Random.insideUnitSphere * shake;
		}
	}

	public void Main()
	{
	}
}
