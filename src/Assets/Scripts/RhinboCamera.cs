using System.Collections;
using UnityEngine;

// On the camera rig: the main camera is its child, placed (and animated) behind and above the runner
public class RhinboCamera : MonoBehaviour
{
    public static RhinboCamera current;
    public float HeightSpeed = 5f;
    public float ShakeAmount = 0.5f;

    Transform _myTransform;
    float _height;
    Vector3 _shake = Vector3.zero;

    void Awake()
    {
        current = this;
        _myTransform = transform;
    }

    void Start()
    {
        _height = Rhinbo.current.myTransform.position.y;
    }

    void LateUpdate()
    {
        Transform target = Rhinbo.current.myTransform;
        // Stays level during jumps, follows the ground and vehicle roofs
        if (Rhinbo.current.CameraFollow())
            _height = Mathf.Lerp(_height, target.position.y, Time.deltaTime * HeightSpeed);

        _myTransform.position = new Vector3(target.position.x, _height, target.position.z) + _shake;
        _myTransform.rotation = target.rotation;
    }

    public void ShakeSide()
    {
        StopAllCoroutines();
        StartCoroutine(_ShakeSide());
    }

    IEnumerator _ShakeSide()
    {
        Vector3 forward = Rhinbo.current.myTransform.forward;
        Vector3 side = new Vector3(forward.z, 0f, -forward.x);
        for (int i = 0; i < 10; i++)
        {
            _shake = side * ShakeAmount * (1f - i / 10f) * (i % 2 == 0 ? 1f : -1f);
            yield return null;
        }
        _shake = Vector3.zero;
    }
}
