using UnityEngine;

namespace Game.FX
{
public class Beam : MonoBehaviour {

    public Vector3 target;
    public Transform beamTransform;
    public Transform endPointTransform;

	// Use this for initialization
	void Start () {
        // Places the beam on its first frame, before any LateUpdate.
        LateUpdate();
	}
	
	// Update is called once per frame
	void LateUpdate () {
        transform.rotation = Quaternion.identity;

        Vector3 differenceVector = target - transform.position;

        // A zero-length beam gets 0.001 depth, so its z scale is never zero.
        if (differenceVector == Vector3.zero)
        {
            // if the length is zero, the beam cannot face a second direction;
            differenceVector.z = 0.001f;
        }

        if (endPointTransform != null)
        {
            endPointTransform.position = target;
        }

        // Points the beam's z axis at the target; the z scale then stretches it to the distance.
        beamTransform.LookAt(target, Vector3.up);
        
        //scale it out
        beamTransform.localScale = new Vector3(1.0f,1.0f, differenceVector.magnitude);
	}
}
}
