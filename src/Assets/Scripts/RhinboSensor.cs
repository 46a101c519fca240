using System.Collections.Generic;
using UnityEngine;

public class RhinboSensor : MonoBehaviour
{
    public bool isJumpBarier;
    public bool isSlideBarier;
    public bool isRamp;

    List<GameObject> _obstacles = new List<GameObject>();

    void Update()
    {
        Refresh();
    }

    void OnTriggerEnter(Collider other)
    {
        string tag = other.gameObject.tag;
        if (tag == "Wall" || tag == "BigCar" || tag == "Blockade" || tag == "Car" || tag == "Van" || tag == "Ramp")
        {
            if (!_obstacles.Contains(other.gameObject))
                _obstacles.Add(other.gameObject);
            Refresh();
        }
    }

    void OnTriggerExit(Collider other)
    {
        _obstacles.Remove(other.gameObject);
        Refresh();
    }

    public void OnSmash(int instanceId)
    {
        _obstacles.RemoveAll(delegate (GameObject g) { return g.GetInstanceID() == instanceId; });
        Refresh();
    }

    // Smashed or recycled obstacles leave without a trigger exit
    void Refresh()
    {
        _obstacles.RemoveAll(delegate (GameObject g) { return !g || !g.activeInHierarchy; });
        isJumpBarier = false;
        isSlideBarier = false;
        isRamp = false;
        for (int i = 0; i < _obstacles.Count; i++)
        {
            if (_obstacles[i].CompareTag("Ramp"))
                isRamp = true;
            else if (_obstacles[i].name.Contains("Jump"))
                isJumpBarier = true;
            else if (_obstacles[i].name.Contains("Slide"))
                isSlideBarier = true;
        }
    }

    public bool IsBlocked()
    {
        Refresh();
        for (int i = 0; i < _obstacles.Count; i++)
        {
            if (!_obstacles[i].CompareTag("Ramp") && !IsWreck(_obstacles[i]))
                return true;
        }
        return false;
    }

    public bool IsCar()
    {
        Refresh();
        for (int i = 0; i < _obstacles.Count; i++)
        {
            if (_obstacles[i].CompareTag("Car") && !IsWreck(_obstacles[i]))
                return true;
        }
        return false;
    }

    bool IsWreck(GameObject obstacle)
    {
        CarMove car = obstacle.GetComponent<CarMove>();
        return car && car.Destroyed;
    }
}
