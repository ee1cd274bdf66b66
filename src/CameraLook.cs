using UnityEngine;

/// <summary>
/// Turns the camera with the axes; the further it turns from centre, the more an animation curve
/// slows it, up to fixed angle limits.
/// </summary>
public class CameraLook : MonoBehaviour
{

	public AnimationCurve resistanceDropOffCurveHorizontal;
	public AnimationCurve resistanceDropOffCurveVertical;
    public float horizontalAngleBoundsLimit;

	public float verticalAngleBounds;
    public float rotateSpeed;

    private void LateUpdate()
    {
        float hor = Input.GetAxis("Horizontal");

        //get the current Y rotation to see how much diff we have from 0
        float yRot = transform.rotation.eulerAngles.y;
        
        //Calculate using rotation per second our allowed rotation
        float rotIteration = rotateSpeed * hor;
        bool horizontalRotationEnabled = true;

        // eulerAngles are 0 to 360, so 350 turns into -10 here to allow a signed compare to the
        // limits.
        if (yRot > 180)
            yRot -= 360;

        // With no input and less than 2 degrees off centre, it snaps back to exactly 0 and skips
        // turning this frame.
        if (hor == 0 && Mathf.Abs(yRot) < 2)
        {
            // Cancel out any invalid rotation and set it to 0, with a few degrees of grace
            if (yRot != 0)
            {
                transform.Rotate(0, -yRot, 0);
            }
            horizontalRotationEnabled = false;
        }

        // if we are in a valid direction already, Always allow movement in the opposite direction
        // a smooth slow down curve until we hit the limit is used here to 
        //simulate this weird effect where you feel the wtight of the player moving around
        if (yRot > 0)
        {
            //dragging right
            if (hor > 0)
            {
                if (yRot < horizontalAngleBoundsLimit)
                {
                    // The curve reads limit divided by angle; with limit 40 and yRot 10 it reads
                    // 4, and near the limit it reads close to 1.
                    rotIteration = rotateSpeed * resistanceDropOffCurveHorizontal.Evaluate(horizontalAngleBoundsLimit / yRot);
                }
                else
                {
                    horizontalRotationEnabled = false;
                }
            }
            else
            {
                // Turning back toward centre also uses the curve, with the sign set to head toward
                // 0.
                rotIteration = resistanceDropOffCurveHorizontal.Evaluate(horizontalAngleBoundsLimit / yRot) * -rotateSpeed;
            }
        }
        else if (yRot < 0)
        {
            //same here but opposite modifiers
            //dragging left
            if (hor < 0)
            {
                //we want our angle to be greater or equal to our bounds.
                if (yRot > (-horizontalAngleBoundsLimit))
                {
                    rotIteration = resistanceDropOffCurveHorizontal.Evaluate(horizontalAngleBoundsLimit / Mathf.Abs(yRot)) * -rotateSpeed;
                }
                else
                {
                    horizontalRotationEnabled = false;
                }
            }
            else
            {
                rotIteration = resistanceDropOffCurveHorizontal.Evaluate(horizontalAngleBoundsLimit/ Mathf.Abs(yRot)) * rotateSpeed;
             }          
        }

        if (horizontalRotationEnabled)
        {
            transform.Rotate(0f, rotIteration * Time.deltaTime, 0f);
        }

        /**
         * *------------Vertical Rotation ------------**/
        float vert = Input.GetAxis("Vertical");
        float verRot = transform.rotation.eulerAngles.x;
        float verRotIteration = -rotateSpeed * vert;
        bool verticalRotationEnabled = true;
		// Vertical angles are measured from 15 degrees down, so that pitch counts as centre.
		verRot -= 15;
        if (verRot > 180)
            verRot -= 360;

        if (vert == 0 && Mathf.Abs(verRot) < 2)
        {
            // Cancel out any invalid rotation and set it to 0, with a few degrees of grace
            if (verRot != 0)
            {
                transform.Rotate(-verRot, 0, 0);
            }
            verticalRotationEnabled = false;
        }

        if (verRot > 0)
        {
            //dragging up
            if (vert < 0)
            {
                if (verRot < verticalAngleBounds)
                {
                    verRotIteration = rotateSpeed * resistanceDropOffCurveVertical.Evaluate(verticalAngleBounds / verRot);
                }
                else
                {
                    verticalRotationEnabled = false;
                }
            }
            else
            {
                verRotIteration = resistanceDropOffCurveVertical.Evaluate(verticalAngleBounds / verRot) * -rotateSpeed;
            }
        }
        else if (verRot < 0)
        {
            //same here but opposite modifiers
            //dragging down
            if (vert > 0)
            {
                //we want our angle to be greater or equal to our bounds.
                if (verRot > (-verticalAngleBounds))
                {
                    verRotIteration = resistanceDropOffCurveVertical.Evaluate(verticalAngleBounds / Mathf.Abs(verRot)) * -rotateSpeed;
                }
                else
                {
                    verticalRotationEnabled = false;
                }
            }
            else
            {
                verRotIteration = resistanceDropOffCurveVertical.Evaluate(verticalAngleBounds / Mathf.Abs(verRot)) * rotateSpeed;
            }
        }

        if (verticalRotationEnabled)
        {
            transform.Rotate(verRotIteration * Time.deltaTime, 0f, 0f);
        }

		//Stop unintentional Z Rotation on the camera
		float zRot = transform.rotation.eulerAngles.z;
        if (zRot != 0)
        {
            transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, 0);
        }
    }
}
