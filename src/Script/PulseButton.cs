/*
 * Pulses a UI element's scale: sin((counter mod 30) / 10) stays between 0 and 1, so it grows by up
 * to 1 / PulseScale (0.1 by default) above its Awake size.
 */
using UnityEngine;
using UnityEngine.UI;

public class PulseButton : MonoBehaviour
{
	public float PulseSpeed = 2f;
	public float PulseScale = 10f;
	RectTransform _rectTransform;
	Vector3 defaultSize;

	void Awake()
	{
		_rectTransform = GetComponent<RectTransform>();
		defaultSize = _rectTransform.localScale;
	}

	float frameNo;

	void Update () 
	{
		frameNo += PulseSpeed;
		float result = Mathf.Sin(frameNo % 30 / 10);
		_rectTransform.localScale = new Vector3(defaultSize.x + (result / PulseScale), defaultSize.y + (result / PulseScale), defaultSize.z);
	}
}
