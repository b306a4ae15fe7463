/*
 * Turns the object each LateUpdate to face the main camera or a chosen target and adds a rotation
 * offset. It then restores any locked Euler axes from the rotation recorded in Awake. It
 * recomputes only when the target's position relative to this object, or the target's rotation,
 * has changed since the last turn.
 */
using UnityEngine;

public class Billboard : MonoBehaviour 
{    
    public Transform specificTarget;
    public bool useMainCamera;

    public Vector3 rotationOffset = Vector3.zero;
    public bool lockX;
    public bool lockY;
    public bool lockZ;

    Transform _target;

    Quaternion _recOrigRot = Quaternion.identity;

    Vector3 _lastFramePos = Vector3.zero; // the target's position relative to this one	
    Quaternion _lastFrameRot = Quaternion.identity;

    void Awake() 
    {
        _recOrigRot = transform.rotation;    
    }

    void LateUpdate () 
    {	
        _target = (useMainCamera) ? Camera.mainCamera.transform : specificTarget;

        // The cached offset and rotation skip the work when neither has moved, and a null target
        // skips it as well.
        if(_target && (_target.position - transform.position != _lastFramePos || _target.rotation != _lastFrameRot))
        {
            transform.LookAt(_target);
            transform.Rotate(rotationOffset);

            Vector3 euler = transform.rotation.eulerAngles;

            euler.x = (lockX) ? _recOrigRot.eulerAngles.x : euler.x;
            euler.y = (lockY) ? _recOrigRot.eulerAngles.y : euler.y;
            euler.z = (lockZ) ? _recOrigRot.eulerAngles.z : euler.z;

            transform.rotation = Quaternion.Euler(euler);

            _lastFramePos = _target.position - transform.position;
            _lastFrameRot = _target.rotation;
        }
    }
}
