/*
 * While Blink is true, fades the image alpha by 0.02 per frame between 0.1 and the alpha read in
 * Awake, reversing at each end. Otherwise it holds that starting alpha.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBlink : MonoBehaviour 
{
	private Image _selfImage;
	public bool Blink = false;

	private float _minAlpha = 0.1f;
	private float _maxAlpha = 1f;

	private float _index = 1f;
	private float _direction = -1f;

	private float _lastValue = 1f;

	void Awake()
	{
		_selfImage = GetComponent<Image>();
		_maxAlpha = _selfImage.color.a;
	}

	void Update()
	{
		if (Blink)
		{
			_index += _direction * 0.02f;

			if (_index < _minAlpha)
			{
				_index = _minAlpha;
				_direction = 1f;
			}
			if (_index > _maxAlpha)
			{
				_index = _maxAlpha;
				_direction = -1f;
			}
		}
		else
		{
			_index = _maxAlpha;
		}

		// Skips writing the color when the alpha has not changed.
		if (_lastValue == _index) return;

		_lastValue = _index;

		Color _c = _selfImage.color;
		_c.a = _index;
		_selfImage.color = _c;
	}
}
