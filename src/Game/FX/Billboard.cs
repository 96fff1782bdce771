/*
 * Turns the object each frame to face the camera, falling back to the main camera when none is
 * set, and can add an unparenting component when it wakes.
 */
using UnityEngine;

namespace Game.FX
{
public class Billboard : MonoBehaviour {

    public bool unparent;
    public Transform cameraTransform;
    Transform _transform;

    void Awake() {
        if(unparent) {
            gameObject.AddComponent<UnparentGameObject>();
        }
    }

    void Start() {
        if(cameraTransform == null) {
            cameraTransform = Camera.main.transform;
        }
        _transform = transform;

    }

    void Update() {
        if(_transform != null){
            if(cameraTransform != null) {
                _transform.LookAt(cameraTransform.position, Vector3.up);
            }
        }
    }
}
}
