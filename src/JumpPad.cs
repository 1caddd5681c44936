/*
 * Bounces the ball tagged "Player" off both faces of a pad. Each physics step, FixedUpdate finds
 * the ball once and then calls DoPaddle for the face along transform.up (sign 1, slot 0) and for
 * the opposite face (sign -1, slot 1). Each face keeps its own history in slot i of the
 * two-element arrays. Face 0 takes face 1's result from the previous step as its reset flag, and
 * face 1 takes face 0's result from this step. When neither face handled the ball, a fallback
 * launches a ball that sits between the two faces.
 */
using UnityEngine;
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class JumpPad : MonoBehaviour
{
    private Transform ball;
    private Ball ballObject;
    /// <summary>
    /// Per-face history from the previous DoPaddle call: the ball position, the ball's signed
    /// distance from the face, and the pad's position, scale and up vector.
    /// </summary>
    private Vector3[] oldBallPos;
    private float[] oldBallDot;
    private Vector3[] oldPadPos;
    private Vector3[] oldPadScale;
    private Vector3[] oldPadUp;
    /// <summary>
    /// Time.timeSinceLevelLoad of the last kick. Contacts within minPadIntervall of it hold the
    /// ball on the face instead of kicking it again.
    /// </summary>
    private float lastKick;
    public int jumpCount;
    public float velo;
    public float bouncyness;
    public float minPadIntervall;
    public float offset;
    public bool reset1;
    public bool reset2;
    public JumpPad () {
        oldBallPos = new Vector3[2];
        oldBallDot = new float[2];
        oldPadPos = new Vector3[2];
        oldPadScale = new Vector3[2];
        oldPadUp = new Vector3[2];
        lastKick = 0;
        jumpCount = 0;
        velo = 10;
        bouncyness = 0;
        minPadIntervall = 0.1f;
        offset = 0.5f;
        reset1 = false;
        reset2 = false;
    }
    /// <summary>
    /// Returns true when the ball has crossed this face since the stored history. It detects the
    /// crossing by a sign change of the ball's distance along transform.up. A first contact kicks
    /// the ball back out. Contacts within minPadIntervall of the last kick pull the ball onto the
    /// face instead.
    /// </summary>
    public bool DoPaddle(float sign, int i, bool reset) {
        float velocityRight = 0;
        if(((Ball)ball.GetComponent(typeof(Ball))).enabled == false)
            return false;
        if(ball.rigidbody.isKinematic == true)
            return false;
        bool doPaddling;
        doPaddling = false;
        Vector3 pos;
        pos = ball.position;
        Vector3 posClose;
        // posCloseUp is the ball's signed height over the face point, which lies offset*sign along
        // transform.up from the pad centre.
        posClose = pos - (transform.position + transform.up * offset * sign);
        float posCloseUp;
        posCloseUp = Vector3.Dot(posClose, transform.up);
        bool keepOld;
        keepOld = false;
        // The stored distance is kept only if all of these hold: the pad has not moved, the old
        // width times the current width is at least 1, the old distance is at most 2, the pad has
        // turned less than about 73 degrees (dot of at least 0.3), and the ball has moved at most
        // 10 units (squared 100). Otherwise the current distance replaces it, so the product
        // tested below is not negative and no crossing is seen.
        if(reset == false) {
            if(oldPadPos[i] == transform.position) {
                if(oldPadScale[i].x * transform.localScale.x >= 1) {
                    if(oldBallDot[i] <= 2) {
                        if(Vector3.Dot(oldPadUp[i], transform.up) >= 0.3f) {
                            if(!((oldBallPos[i] - pos).sqrMagnitude > 100))
                                keepOld = true;
                        }
                    }
                }
            }
        }
        if(!keepOld) {
            oldBallDot[i] = posCloseUp;
            oldPadScale[i] = transform.localScale;
        }
        float posCloseRight;
        posCloseRight = Vector3.Dot(posClose, transform.right);
        float radius;
        radius = ball.localScale.x * 0.5f;
        // Along transform.right the ball must lie behind the pad's position by no more than the
        // mean of the old and new widths, widened by the radius at both ends. For example, width 4
        // and radius 0.5 accept -4.5 to 0.5.
        if(posCloseUp * oldBallDot[i] < 0)
            if(posCloseRight < radius)
                if(posCloseRight > -(transform.localScale.x + oldPadScale[i].x) * 0.5f - radius)
                    if(posCloseUp * sign < 0) {
                        doPaddling = true;
                        Vector3 bv;
                        bv = ball.rigidbody.velocity;
                        if(velo == 0 || lastKick < Time.timeSinceLevelLoad - minPadIntervall) {
                            velocityRight = Vector3.Dot(bv, transform.right);
                            float velocityTorque;
                            // This is the spin that matches rolling at the sideways speed. For
                            // example, radius 0.5 and velocityRight π give π/π*100 = 100.
                            velocityTorque = velocityRight / (2 * radius * Mathf.PI) * 100;
                            if(ball.rigidbody.isKinematic == false)
                                if(Vector3.Dot(bv, sign * transform.up) < 0)
                                    ball.rigidbody.velocity = transform.right * velocityRight - transform.up * Vector3.Dot(bv, transform.up) * bouncyness;
                            ball.rigidbody.AddTorque(-Vector3.forward * (velocityTorque - ball.rigidbody.angularVelocity.z) * 10000 * Time.deltaTime * sign);
                        }
                        if(lastKick < Time.timeSinceLevelLoad - minPadIntervall) {
                            if(ball.rigidbody.isKinematic == false) {
                                ball.rigidbody.velocity = transform.right * velocityRight - transform.up * Vector3.Dot(bv, transform.up) * bouncyness;
                                // The kick scales velo by 0.4 + 0.6*(width/10)^3. Width 10 gives
                                // the full velo and width 5 gives 0.475*velo.
                                // Mathf.Sign(oldBallDot) sends the ball back to the side it came
                                // from.
                                ball.rigidbody.velocity = ball.rigidbody.velocity + transform.up * velo * (0.4f + 0.6f * Mathf.Pow(transform.localScale.x * 0.1f, 3)) * Mathf.Sign(oldBallDot[i]);
                                if(lastKick < Time.timeSinceLevelLoad - 0.2f)
                                    UnityRuntimeServices.Invoke(GetComponent(typeof(MultiAudio)), "Play", new object[0], typeof(MonoBehaviour));
                            }
                            jumpCount = jumpCount + 1;
                            lastKick = Time.timeSinceLevelLoad;
                        } else {
                            // Holding pulls the ball toward the matching point on the face by at
                            // most 0.2 units per call. It snaps to the point when closer than
                            // that.
                            Vector3 targetPos;
                            targetPos = transform.position + transform.up * offset * sign + transform.right * posCloseRight;
                            float dist;
                            dist = (targetPos - ball.position).magnitude;
                            if(dist < 0.2f)
                                ball.position = targetPos;
                            else
                                ball.position = ball.position + (targetPos - ball.position) * (1 / dist) * 0.2f;
                            // If the Ball reports a contact, the ball is lifted along collNormal
                            // until it sits at least one radius off collPoint.
                            if(ballObject.coll) {
                                Vector3 surfacePos;
                                surfacePos = ball.position - (ballObject.collPoint + ballObject.collNormal * radius);
                                float surfaceHeight;
                                surfaceHeight = -Vector3.Dot(surfacePos, ballObject.collNormal);
                                if(surfaceHeight > 0)
                                    ball.position = ball.position + ballObject.collNormal * surfaceHeight;
                            }
                            float kickVelo;
                            kickVelo = Vector3.Dot(ball.rigidbody.velocity, transform.up);
                            if(kickVelo * sign < 0)
                                ball.rigidbody.velocity = ball.rigidbody.velocity - transform.up * kickVelo;
                        }
                    }
        // History is recorded only when not paddling. While the ball is held, oldBallDot keeps its
        // earlier sign, so later calls still see the crossing.
        if(!doPaddling) {
            oldBallPos[i] = ball.position;
            oldBallDot[i] = posCloseUp;
            if(audio != null)
                audio.loop = false;
        }
        oldPadPos[i] = transform.position;
        oldPadScale[i] = transform.localScale;
        oldPadUp[i] = transform.up;
        return doPaddling;
    }
    public bool FixedUpdate() {
        if(! GameManager.singleton.isPlaying)
            return false;
        if(ball == null) {
            GameObject ballGO;
            ballGO = GameObject.FindWithTag("Player");
            if(ballGO) {
                ballObject = (Ball)ballGO.GetComponent(typeof(Ball));
                if(ballObject != null)
                    ball = ballObject.transform;
            }
        }
        if(ball != null) {
            if(ball.rigidbody.isKinematic == true)
                return false;
            reset2 = DoPaddle(1, 0, reset1);
            reset1 = DoPaddle(-1, 1, reset2);
            // The fallback covers a ball below the +offset face and above the -offset face. It
            // keeps the sideways velocity and replaces the rest with the kick speed. Multiplying
            // by Mathf.Sign(transform.up.y) points the kick toward world +y.
            if(reset1 == false && reset2 == false) {
                Vector3 pos;
                pos = ball.position;
                Vector3 posClose;
                posClose = pos - (transform.position + transform.up * offset);
                Vector3 posClose2;
                posClose2 = pos - (transform.position - transform.up * offset);
                float posCloseUp;
                posCloseUp = Vector3.Dot(posClose, transform.up);
                float posClose2Up;
                posClose2Up = Vector3.Dot(posClose2, transform.up);
                if(posCloseUp < 0 && posClose2Up > 0 && velo > 0) {
                    float posCloseRight;
                    posCloseRight = Vector3.Dot(posClose, transform.right);
                    float radius;
                    radius = ball.localScale.x * 0.5f;
                    if(posCloseRight < radius)
                        if(posCloseRight > -(transform.localScale.x + oldPadScale[0].x) * 0.5f - radius) {
                            float velocityRight;
                            velocityRight = Vector3.Dot(ball.rigidbody.velocity, transform.right);
                            ball.rigidbody.velocity = transform.right * velocityRight + Mathf.Sign(transform.up.y) * transform.up * velo * (0.4f + 0.6f * Mathf.Pow(transform.localScale.x * 0.1f, 3));
                        }
                }
            }
        }
        return false;
    }
    public void Main () {}
}
