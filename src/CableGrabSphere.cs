using UnityEngine;


/// <summary>
/// Trigger on the terminal section that the cursor clicks to grab the cable, and which records the
/// socket it is plugged into.
/// </summary>
public class CableGrabSphere : MonoBehaviour
{
    public Cable parentCable;
    public SphereCollider grabSphere;
    public float sphereRadius;

    public TopSocket topSocketPluggedInto;

    /*This class will also be the one to move the terminal section, the part that is highest up on the cable (in a long chain)
    If we move the terminal, it will make the entire cable move, which would be a really complicated effect to simulate.*/

    public void generateColliderWithRadius(float radius) { 
        grabSphere = this.gameObject.AddComponent<SphereCollider>();
        // A trigger only counts for the cursor raycasts because they pass
        // QueryTriggerInteraction.Collide.
        grabSphere.isTrigger = true;
        grabSphere.radius = radius;
    }

    public void SetGrabbed(bool grabbed) {
        if (grabbed) {
            //Disable Physics when the cable is grabbed
            parentCable.terminalSection.sectionBody.isKinematic = true;
        }
        else {
            // Letting go always frees the socket it was plugged into before physics moves the end
            // again.
            releaseTopSocket();
            parentCable.terminalSection.sectionBody.isKinematic = false; 
        }

    }

    public void MoveToPosition(Vector3 posToMoveTo) {
		Debug.DrawRay(transform.position, posToMoveTo - transform.position, Color.green);

		// MovePosition on a kinematic body moves it in the next physics step, pulling the joined
		// sections along.
		parentCable.terminalSection.sectionBody.MovePosition(posToMoveTo);
    }

    public void joinToTopSocket(TopSocket topSocketToJoin) {
        // A cable moved from one socket to another frees the first one.
        releaseTopSocket();
        topSocketPluggedInto = topSocketToJoin;
        topSocketPluggedInto.setConnectedCableSphere(this);

        //Move cable end point to the position of top socket join
        parentCable.terminalSection.sectionBody.position = topSocketToJoin.transform.position;
        //WEird physics could happen when you let go of the cable before the rigidbody has a chance to update, we dealing with fixed time here
    }

    public void releaseTopSocket() {
        if (topSocketPluggedInto != null) {
            topSocketPluggedInto.setConnectedCableSphere(null);
            topSocketPluggedInto = null;
        }
    }
}
