using UnityEngine;

// Stands in for the art of a one-shot effect (a particle system that switches its object off when it has played):
// the game shows such effects with SetActive(true) and reuses the ones found inactive again.
public class Effect : MonoBehaviour
{
    public float Duration = 0.5f;
    float _time;

    void OnEnable() { _time = 0f; }

    void Update()
    {
        _time += Time.deltaTime;
        if (_time >= Duration) gameObject.SetActive(false);
    }
}
