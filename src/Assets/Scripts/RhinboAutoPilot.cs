using UnityEngine;

// Steers the runner during a head start
public class RhinboAutoPilot : MonoBehaviour
{
    public static RhinboAutoPilot current;
    public bool IsActive;

    void Awake()
    {
        current = this;
    }

    void Update()
    {
        Rhinbo rhinbo = Rhinbo.current;
        if (!IsActive || !rhinbo.IsRunning() || rhinbo._isTurning)
            return;

        RhinboSensor front = rhinbo.GetSensor("AutoPilot Front Sensor");
        if (front.isJumpBarier)
        {
            rhinbo.DoJump();
        }
        else if (front.isSlideBarier)
        {
            if (!rhinbo.IsJumping())
                rhinbo.DoSlide();
        }
        else if (front.IsBlocked() && !rhinbo.IsDodging())
        {
            int lane = rhinbo.GetCurrentLane();
            rhinbo.DodgeLeft();
            if (rhinbo.GetCurrentLane() == lane)
                rhinbo.DodgeRight();
        }
    }
}
