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

    Vector3 _lastFramePos = Vector3.zero;	
    Quaternion _lastFrameRot = Quaternion.identity;

    void Awake() 
    {
        _recOrigRot = transform.rotation;    
    }

    void LateUpdate () 
    {	
        _target = (useMainCamera) ? Camera.mainCamera.transform : specificTarget;

        if(_target && (_target.position != _lastFramePos || _target.rotation != _lastFrameRot))
        {
            transform.LookAt(_target);
            transform.Rotate(rotationOffset);

            Quaternion ox = transform.rotation;

            ox.x = (lockX) ? _recOrigRot.x : ox.x;
            ox.y = (lockY) ? _recOrigRot.y : ox.y;
            ox.z = (lockZ) ? _recOrigRot.z : ox.z;

            transform.rotation = ox;

            _lastFramePos = _target.position;
            _lastFrameRot = _target.rotation;
        }
    }
}
