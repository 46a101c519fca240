/*
 * Pulses the rage bar's scale when the charge is full and places the ready effect at viewport
 * point (0.13, 0.09).
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UIRageBar : MonoBehaviour 
{
	public GameObject RageModeReadyEffect;
	public Image RageBar;

	private RectTransform _myTransform;
	private float velocity;
	public Camera UICamera;

	private float gravity = 6.8f;

	void Awake()
	{
		_myTransform = RageBar.rectTransform;
	}

	void OnEnable()
	{
		// Exact comparison: the pulse starts only when the charge equals 1 exactly.
		if (UIManager.current.GetRageModeChargeAmount() == 1f)
		{
			Pulse();
		}
	}

	void OnDisable()
	{
		if (RageModeReadyEffect)
		{
			RageModeReadyEffect.SetActive(false);
		}
	}

	//Pulse
	public void Pulse()
	{
		StopPulse();
		StartCoroutine(_Pulse());

		RageModeReadyEffect.SetActive(true);

		Vector3 _pos = UICamera.ViewportToWorldPoint(new Vector3(0.13f, 0.09f, .5f)) - UICamera.transform.position;
		_pos.z = RageModeReadyEffect.transform.localPosition.z;
		RageModeReadyEffect.transform.localPosition = _pos;
	}

	//Stop Pulse
	public void StopPulse()
	{
		StopAllCoroutines();
		// Resets the scale to 0.8, the value the pulse bounces around.
		_myTransform.localScale = Vector3.one * 0.8f;
		RageModeReadyEffect.SetActive(false);
	}

	//Pulse animation
	private IEnumerator _Pulse()
	{
		while(true)
		{
			// Gravity raises the velocity each frame. Once the scale x passes 0.8, the velocity is
			// set to −1.5, which shrinks the bar until gravity makes it grow again.
			velocity += gravity * Time.deltaTime;
			_myTransform.localScale += Vector3.one * velocity * Time.deltaTime;

			if (_myTransform.localScale.x > 0.8f)
			{
				velocity = -1.5f;
			}

			yield return null;
		}
	}
}
