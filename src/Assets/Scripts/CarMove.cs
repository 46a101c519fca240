using System.Collections;
using UnityEngine;

public class CarMove : MonoBehaviour
{
    public bool Destroyed;
    public float Speed = 10f;
    public float DriveDistance = 150f;
    public float Gravity = 30f;

    Transform _myTransform;
    Vector3 _startPosition;
    Quaternion _startRotation;
    float _groundHeight;
    GameObject _siren;
    GameObject _blueLight;
    GameObject _redLight;

    void Awake()
    {
        _myTransform = transform;
        _startPosition = _myTransform.localPosition;
        _startRotation = _myTransform.localRotation;
    }

    void OnEnable()
    {
        _myTransform.localPosition = _startPosition;
        _myTransform.localRotation = _startRotation;
        _groundHeight = _myTransform.position.y;
        Destroyed = false;
        _siren = Attach(PoolManager.current.GetPooledSiren(), new Vector3(0f, 1.5f, 0f));
        _blueLight = Attach(PoolManager.current.GetPooledSirenLight("blue"), new Vector3(-0.5f, 1.6f, 0f));
        _redLight = Attach(PoolManager.current.GetPooledSirenLight("red"), new Vector3(0.5f, 1.6f, 0f));
    }

    void OnDisable()
    {
        ReleaseSiren();
    }

    GameObject Attach(GameObject item, Vector3 position)
    {
        if (item)
        {
            item.transform.parent = _myTransform;
            item.transform.localPosition = position;
            item.SetActive(true);
        }
        return item;
    }

    void ReleaseSiren()
    {
        if (_siren)
            _siren.SetActive(false);
        if (_blueLight)
            _blueLight.SetActive(false);
        if (_redLight)
            _redLight.SetActive(false);
        _siren = _blueLight = _redLight = null;
    }

    void Update()
    {
        if (Destroyed || !Rhinbo.current.IsRunning())
            return;

        if (Vector3.Distance(_myTransform.position, Rhinbo.current.myTransform.position) < DriveDistance)
            _myTransform.position += _myTransform.forward * Speed * Time.deltaTime;
    }

    public bool IsSmashable()
    {
        return !Destroyed;
    }

    public void OnHit(Vector3 direction)
    {
        if (CompareTag("Van"))
            SoundManager.current.PlaySwatVanBash(Random.Range(0, 2));

        // Knocked forward and out of the lane
        Vector3 side = new Vector3(direction.z, 0f, -direction.x) * (Random.Range(0, 2) * 2 - 1);
        Wreck(direction * (Rhinbo.current.speed + 10f) + side * 10f + Vector3.up * 10f);
    }

    public void OnBigJump(Vector3 direction)
    {
        Wreck(direction * 5f + Vector3.up * 15f);
    }

    void Wreck(Vector3 velocity)
    {
        Destroyed = true;
        ReleaseSiren();
        StopAllCoroutines();
        StartCoroutine(_Fly(velocity));
    }

    IEnumerator _Fly(Vector3 velocity)
    {
        do
        {
            velocity.y -= Gravity * Time.deltaTime;
            _myTransform.position += velocity * Time.deltaTime;
            yield return null;
        }
        while (_myTransform.position.y > _groundHeight);

        Vector3 position = _myTransform.position;
        position.y = _groundHeight;
        _myTransform.position = position;
        SoundManager.current.PlayCarSmashLand(position);
    }
}
