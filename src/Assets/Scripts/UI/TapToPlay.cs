/*
 * Wobbles this RectTransform forever. Each burst has 5 to 9 shakes (Random.Range excludes 10),
 * then pauses 2 seconds. Every shake turns +3° a frame for four frames, then −3° for four, so it
 * nets to zero.
 */
using UnityEngine;
using System.Collections;

public class TapToPlay : MonoBehaviour 
{
	private RectTransform _rect;
	private Quaternion _defaultRotation;

	void Awake()
	{
		_rect = GetComponent<RectTransform>();
		_defaultRotation = _rect.localRotation;
	}

	void OnEnable()
	{
		// The rotation is reset and the coroutine restarted so that a shake cut off by a disable
		// leaves no leftover tilt.
		_rect.localRotation = _defaultRotation;

		StopAllCoroutines();
		StartCoroutine(Shake());
	}

	//Shake animation
	private IEnumerator Shake()
	{
		while(true)
		{
			for (int n = 0, shakes = Random.Range(5, 10); n < shakes; n ++)
			{
				for (int i = 0; i < 4; i ++)
				{
					_rect.Rotate(new Vector3(0f, 0f, 3f));
					yield return null;
				}
				for (int i = 0; i < 4; i ++)
				{
					_rect.Rotate(new Vector3(0f, 0f, -3f));
					yield return null;
				}
			}

			yield return new WaitForSeconds(2f);
		}
	}
}
