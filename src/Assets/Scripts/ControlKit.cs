using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Elreno
{
    public enum Actions
    {
        Tap,
        DoubleTap,
        Up,
        Down,
        Left,
        Right,
        Escape
    }

    public class ControlKit : MonoBehaviour
    {
        public static ControlKit current;
        public event Action<Actions> OnSwipe;
        public float DoubleTapTime = 0.3f;

        private float _minimumSwipe;
        private Vector2 _startPos;
        private bool _swiped;
        private bool _cancelTap;
        private float _lastTapTime = -1f;

        void Awake()
        {
            current = this;
            _minimumSwipe = Mathf.Clamp(Screen.dpi, 72, 512) * 0.2f;
        }

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
                Send(Actions.Escape);

            if (Input.touchCount == 0)
                return;

            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Began)
            {
                _startPos = touch.position;
                _swiped = false;
                _cancelTap = EventSystem.current.IsPointerOverGameObject(touch.fingerId);
            }
            else if (!_swiped && (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Ended))
            {
                Vector2 delta = touch.position - _startPos;
                if (delta.magnitude >= _minimumSwipe)
                {
                    _swiped = true;
                    if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
                        Send(delta.x > 0 ? Actions.Right : Actions.Left);
                    else
                        Send(delta.y > 0 ? Actions.Up : Actions.Down);
                }
                else if (touch.phase == TouchPhase.Ended && !_cancelTap)
                {
                    if (_lastTapTime >= 0f && Time.time - _lastTapTime <= DoubleTapTime)
                    {
                        _lastTapTime = -1f;
                        Send(Actions.DoubleTap);
                    }
                    else
                    {
                        _lastTapTime = Time.time;
                        Send(Actions.Tap);
                    }
                }
            }
        }

        void Send(Actions action)
        {
            if (OnSwipe != null)
                OnSwipe(action);
        }
    }
}
