/*
 * Controls a player character that runs forward automatically. It turns swipe actions into slides,
 * charges, dodges between three lanes (-1, 0 and 1) and turns at junctions, and it reacts to
 * collisions, triggers, pickups and death. Collision callbacks record the ground collider's
 * center, the last touched tag and the junction being crossed. FixedUpdate reads these to pull the
 * character onto its lane and apply gravity and forward movement, and Update decays knockback,
 * flashes the tint during rage or invisibility, ramps speed up and detects jump landings.
 * Coroutines time slides, charges, dodge and turn animations, the death sequence and slow motion,
 * and singleton managers receive sound, UI, mission and track events.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Rhinbo : MonoBehaviour
{

    #region Variables

    // public
    public static Rhinbo current;
    /// <summary>
    /// Multiplies the unit facing direction in FixedUpdate. While below SpeedCap it grows by
    /// Acceleration per second, and gravity, jump and animator speed are recomputed from it.
    /// Example: speed 6 gives gravity 11.4, jump sqrt(114) ≈ 10.7 and animator speed 0.2.
    /// </summary>
    public float speed = 6.0F;
    /// <summary>
    /// StartRun raises this to 100, and GoHeadStart jumps speed straight to it.
    /// </summary>
    public float SpeedCap = 2f;
    /// <summary>
    /// Speed added per second. With StartRun's 0.06, going from 6 to 100 takes about 1567 seconds.
    /// </summary>
    public float Acceleration = 0.003f;
    public float RageModeSpeed = 100f;

    /// <summary>
    /// Initial upward _move.y of a jump, also used at half strength for the death bounce.
    /// </summary>
    public float jump = 20.0F;

    /// <summary>
    /// World-unit spacing between lanes. The lateral target is the ground center offset by lane
    /// times the lane index.
    /// </summary>
    public float lane = 3f;
    public int RageDuration = 10;
    public int RageTrigger = 5;
    /// <summary>
    /// Position at the previous FixedUpdate, used for the distance delta. Awake and SaveDeath reset
    /// it so a teleport is not counted as travel.
    /// </summary>
    Vector3 _lastPosition = Vector3.zero;


    private CharacterController _characterController;
    private Animator _animator;
    public Transform myTransform;
    public SkinnedMeshRenderer RhinboBody;
    public SkinnedMeshRenderer RhinboJacket;
    /// <summary>
    /// Travel along the dominant facing axis. It is reduced while dead, and OnSwipe ignores input
    /// until it passes 5.
    /// </summary>
    public float Distance;
    /// <summary>
    /// Same measure as Distance, but reset to 0 whenever an Entry trigger is entered.
    /// </summary>
    public float TrackDistance;
    /// <summary>
    /// Divides impact forces in AddImpact, so a force of 200 becomes about 66.7.
    /// </summary>
    float _mass = 3f;
    /// <summary>
    /// Knockback velocity applied in Update and decayed toward zero each frame.
    /// </summary>
    Vector3 _impact = Vector3.zero;
    /// <summary>
    /// Name of the Turn trigger the character is inside, or empty outside one. OnDeath checks it.
    /// </summary>
    public string _junctionName = string.Empty;
    public Vector3 _junctionRotation = Vector3.zero;
    /// <summary>
    /// x and z hold the unit facing direction and are multiplied by speed only at Move time. y is
    /// the vertical velocity itself and is not scaled.
    /// </summary>
    Vector3 _move = Vector3.zero;
    /// <summary>
    /// Subtracted from _move.y per second while airborne. It is overwritten with speed * 1.9 while
    /// speed is still ramping.
    /// </summary>
    public float gravity = 43.0F;
    /// <summary>
    /// Bounds center of the last Ground collider touched while running. Vector3.zero means unknown
    /// and disables lane correction; turns and SaveDeath clear it.
    /// </summary>
    Vector3 _ground = Vector3.zero;
    private bool _isDead = false;
    private bool _isRunning = false;
    /// <summary>
    /// When set, IsRunning reports false and ground or roof contact does not reset _move.y.
    /// </summary>
    private bool _isSaveMeRunning = false;
    private bool _isDodging;
    private bool _isJumping;
    private bool _highJump;
    private bool _highLand;
    /// <summary>
    /// Time of the last jump, set to -1 after landing. The landing check waits 0.1 s past it so the
    /// takeoff frame's grounded state does not end the jump.
    /// </summary>
    private float _lastJumpTime;
    /// <summary>
    /// Limits turns to one per 0.5 s.
    /// </summary>
    private float _lastTurnTime;
    private bool _isSliding;
    private bool _isCharging;
    /// <summary>
    /// True while the _turn coroutine rotates the character; FixedUpdate zeroes horizontal movement
    /// during that time.
    /// </summary>
    public bool _isTurning;
    /// <summary>
    /// Set while inside a Turn trigger (outside head start). Left and right swipes then turn
    /// instead of dodging.
    /// </summary>
    public bool _allowTurn;
    private float _forwardAmount;
    /// <summary>
    /// Lateral push applied and decayed in Update the same way as _impact. Entering a Turn trigger
    /// zeroes it.
    /// </summary>
    Vector3 _lineChangeForce = Vector3.zero;
    /// <summary>
    /// Lane index relative to facing: 1 is right of the road center, -1 is left. Dodges keep it
    /// within -1..1.
    /// </summary>
    private int _currentLane;
    private bool _shouldFixLane = false;
    /// <summary>
    /// Center of the current Turn trigger; _turn snaps the character's lateral position relative to
    /// it.
    /// </summary>
    Vector3 _turnColliderPosition = Vector3.zero;
    bool _allowSwipe = true;
    /// <summary>
    /// While set, junctions are turned automatically and SlowMotion does nothing.
    /// </summary>
    private bool _headStart;
    /// <summary>
    /// Seconds of invisibility left; any positive value makes IsInvisible true. Update counts it
    /// down.
    /// </summary>
    private float _invisibleModeTime;
    enum SwipeDirections
    {
        Left,
        Right,
        NONE
    }
    /// <summary>
    /// Together with _lastSwipeTime, this lets a dodge swipe made up to 0.3 s before entering a
    /// Turn trigger still take the turn.
    /// </summary>
    SwipeDirections lastSwipe = SwipeDirections.NONE;
    private float _lastSwipeTime;


    public GameObject SlideEffect;
    public GameObject JumpLandEffect;
    public GameObject DeathEffect;
    public GameObject GroundPoundEffect;
    public GameObject GroundRockHitEffect;
    public GameObject SmashEffect;
    public GameObject ChargeEffect;
    public GameObject RageModeEffect;
    public GameObject[] RageModeObstacleHitEffects;
    public RhinboSensor[] Sensors;

    [Header("Tracking")]
    string _lastColliderTag = string.Empty;
    /// <summary>
    /// Cleared by DoJump and set again on Ground or roof contact; CameraFollow exposes it.
    /// </summary>
    bool _followCamera = true;
    /// <summary>
    /// While true, UpdateAnimator plays a vehicle footstep each time the trailing leg switches.
    /// </summary>
    bool isOnVehicleRoof;

    [Header("Magnet")]
    public GameObject Magnet;

    /// <summary>
    /// Tint value oscillating between 0 and 1. Its direction flips at each end, and red with green
    /// and blue set to this value goes from white (1) to deep red (0).
    /// </summary>
    private float _rageModeTintAmount = 1f;
    private float _rageModeTintDirection = -1f;
    /// <summary>
    /// Name of the object that killed the character, with ":" and its parent's name when it has a
    /// parent.
    /// </summary>
    public string KilledByCollider = string.Empty;
    /// <summary>
    /// Animator "Turn" value during a dodge. FixedUpdate eases it back to 0 once _stopDogdeTurn is
    /// set by the dodge coroutine.
    /// </summary>
    private float _dodgeTurnAmount;
    private bool _stopDogdeTurn;
    /// <summary>
    /// Seconds of rage mode left; IsRageMode is true while this is positive.
    /// </summary>
    public float RageModeActiveTime;
    private int swipeID = -1;
    private float minMovement = 5f;
    /// <summary>
    /// Speed captured by StartRun and restored by StopHeadStart.
    /// </summary>
    private float _defaultSpeed;

    private float _minimumSwipe;
    private float _doubleTapTime;

    private Vector2 startPos;

    #endregion



    void Awake()
    {
        current = this;
        // Screen.dpi is 0 when the platform cannot report it, so the clamp keeps the value between
        // 72 and 512. Example: dpi 326 on a 750-pixel-wide screen gives (326 / 750) * 30 ≈ 13.04.
        float dpi = Mathf.Clamp(Screen.dpi, 72, 512);
        _minimumSwipe = (dpi / Screen.width) * 30;

        myTransform = transform;
        Application.targetFrameRate = 60;
        _characterController = GetComponent<CharacterController>();
        _animator = GetComponent<Animator>();
        _lastPosition = myTransform.position;
    }


    void Start()
    {
        // Routes every swipe action from the control kit to OnSwipe.
        Elreno.ControlKit.current.OnSwipe += OnSwipe;
    }


    /// <summary>
    /// Ignores input until more than 5 units have been run and while the autopilot is active. Tap
    /// and DoubleTap have no effect. Left and right turn while inside a junction trigger and
    /// otherwise dodge a lane.
    /// </summary>
    void OnSwipe(Elreno.Actions _action)
    {
        bool movementStarted = false;
        if (Distance > 5f)
            movementStarted = true;
        if (RhinboAutoPilot.current.IsActive)
            movementStarted = false;

        if (_isRunning && movementStarted)
        {
            switch (_action)
            {
                case Elreno.Actions.Tap:
                    break;
                case Elreno.Actions.DoubleTap:
                    break;
                case Elreno.Actions.Down:
                    if (_isRunning)
                        DoSlide();
                    break;
                case Elreno.Actions.Left:
                    if (_allowTurn)
                    {
                        TurnLeft();
                    }
                    else
                    {
                        // The time and direction are buffered so OnTriggerEnter can turn if a
                        // junction is reached within 0.3 s.
                        _lastSwipeTime = Time.time;
                        lastSwipe = SwipeDirections.Left;
                        DodgeLeft();
                    }
                    break;
                case Elreno.Actions.Right:
                    if (_allowTurn)
                    {
                        TurnRight();
                    }
                    else
                    {
                        _lastSwipeTime = Time.time;
                        lastSwipe = SwipeDirections.Right;
                        DodgeRight();
                    }
                    break;
                case Elreno.Actions.Up:
                    if (_isRunning)
                    {
                        DoJump();
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Linear search by GameObject name that returns the first matching sensor, or null when none
    /// matches.
    /// </summary>
    public RhinboSensor GetSensor(string name)
    {
        for (int i = 0; i < Sensors.Length; i++)
        {
            if (Sensors[i].name == name)
            {
                return Sensors[i];
            }
        }
        return null;
    }
    /// <summary>
    /// Returns false when no sensor has the given name.
    /// </summary>
    public bool IsSensorBlocked(string name)
    {
        for (int i = 0; i < Sensors.Length; i++)
        {
            if (Sensors[i].name == name)
            {
                return Sensors[i].IsBlocked();
            }
        }
        return false;
    }
    public bool IsInvisible()
    {
        if (_invisibleModeTime > 0f)
            return true;

        return false;
    }

    /// <summary>
    /// Revives the player on the next track. If no next track exists yet, it spawns one using the
    /// spawn tag for the first of S, L or R found in the current track's name. It then teleports
    /// the character there, clears lane and ground, grants 3 s of invisibility and jumps.
    /// </summary>
    public void SaveDeath()
    {
        GameObject curTrack = GameManager.current.GetCurrentTrack();
        if (GameManager.current.GetNextSpawnedTrack() == null)
        {
            if (curTrack.name.Contains("S"))
            {
                GameManager.current.SpawnTrack(curTrack, "S-Spawn");
            }
            else if (curTrack.name.Contains("L"))
            {
                GameManager.current.SpawnTrack(curTrack, "L-Spawn");
            }
            else if (curTrack.name.Contains("R"))
            {
                GameManager.current.SpawnTrack(curTrack, "R-Spawn");
            }

        }
        GameObject nextTrack = GameManager.current.GetNextSpawnedTrack();
        _currentLane = 0;
        _ground = Vector3.zero;
        // Placed 1 unit up and 495 units back along the next track's forward. Example: a track at
        // (0,0,1000) facing +z gives (0,1,505).
        myTransform.position = nextTrack.transform.position + Vector3.up + (nextTrack.transform.forward * -495);
        myTransform.localRotation = nextTrack.transform.localRotation;

        // Shows two hit effects parented to the character: i=0 is 6 units ahead, i=1 is 3 units
        // ahead, both 3 units up.
        for (int i = 0; i < 2; i++)
        {
            RageModeObstacleHitEffects[i].transform.position = myTransform.position + myTransform.forward * (2 - i) * 3f + myTransform.up * 3f;
            RageModeObstacleHitEffects[i].transform.parent = myTransform;
            RageModeObstacleHitEffects[i].SetActive(true);
        }
        _lastPosition = myTransform.position;
        // Flags must be reset before DoJump, which returns when dead and only jumps while running.
        _isDead = false;
        _isRunning = true;
        _invisibleModeTime = 3f;
        DoJump();
    }

    void Update()
    {
        // Moves by the knockback only above 0.2. The Lerp below multiplies it by about 0.917 per
        // frame at 60 fps, so a 66.7 impact falls under 0.2 after about 67 frames, roughly 1.1 s.
        if (_impact.magnitude > 0.2F)
        {
            _characterController.Move(_impact * Time.deltaTime);
        }
        // consumes the impact energy each cycle:
        _impact = Vector3.Lerp(_impact, Vector3.zero, 5 * Time.deltaTime);


        if (!_isDead)
        {
            // Invisibility and rage share one tint oscillation, but the else-if means the rage
            // timer does not count down while the character is invisible.
            if (IsInvisible() || IsRageMode())
            {
                _rageModeTintAmount += Time.deltaTime * _rageModeTintDirection * 3f;
                // When both timers are under 3 s, the tint moves at 18 per second instead of 3.
                // This includes invisibility alone, since the rage timer is 0 then.
                if (RageModeActiveTime < 3f && _invisibleModeTime < 3f)
                {
                    _rageModeTintAmount += Time.deltaTime * _rageModeTintDirection * 15f;
                }
                if (_rageModeTintAmount < 0f)
                {
                    _rageModeTintAmount = 0f;
                    _rageModeTintDirection = 1f;
                }
                if (_rageModeTintAmount > 1f)
                {
                    _rageModeTintAmount = 1f;
                    _rageModeTintDirection = -1f;
                }
                if (IsInvisible())
                {
                    _invisibleModeTime -= Time.deltaTime;
                    if (_invisibleModeTime <= 0f)
                    {
                        _invisibleModeTime = 0f;
                        _rageModeTintAmount = 1f;
                        _rageModeTintDirection = -1f;
                    }

                    float tintAmount = _rageModeTintAmount;
                    // In the last 3 s the tint snaps between 0.2 and 1, so the color blinks
                    // instead of fading.
                    if (_invisibleModeTime < 3f)
                    {
                        if (_rageModeTintAmount < 0.5f)
                            tintAmount = 0.2f;
                        else
                            tintAmount = 1f;
                    }
                    Color tintColor = Color.red;
                    tintColor.g = tintAmount;
                    tintColor.b = tintAmount;
                    RhinboBody.material.SetColor("_TintColor", tintColor);
                    RhinboJacket.material.SetColor("_TintColor", tintColor);
                }
                else if (IsRageMode())
                {
                    RageModeActiveTime -= Time.deltaTime;
                    if (RageModeActiveTime <= 0f)
                    {
                        RageModeActiveTime = 0f;
                        _rageModeTintAmount = 1f;
                        _rageModeTintDirection = -1f;
                        // Also resets both materials to white and stops the rage audio.
                        StopRageMode();
                    }

                    float tintAmount = _rageModeTintAmount;
                    if (RageModeActiveTime < 3f)
                    {
                        if (_rageModeTintAmount < 0.5f)
                            tintAmount = 0.2f;
                        else
                            tintAmount = 1f;
                    }
                    Color tintColor = Color.red;
                    tintColor.g = tintAmount;
                    tintColor.b = tintAmount;
                    RhinboBody.material.SetColor("_TintColor", tintColor);
                    RhinboJacket.material.SetColor("_TintColor", tintColor);
                }
            }

            if (_lineChangeForce.magnitude > 0.2F)
            {
                _characterController.Move(_lineChangeForce * Time.deltaTime);
            }
            // consumes the impact energy each cycle:
            _lineChangeForce = Vector3.Lerp(_lineChangeForce, Vector3.zero, 5 * Time.deltaTime);

            // Falling below y = -10 goes straight to game over without OnDeath's animation and
            // effects.
            if (myTransform.position.y < -10f)
            {
                _isDead = true;
                _isRunning = false;
                UIManager.current.OnGameOver();
            }
        }

        if (_isRunning)
        {
            if (speed < SpeedCap)
            {
                speed += Time.deltaTime * Acceleration;
                // Because jump = sqrt(10 * gravity), the apex v²/(2g) stays at about 5 units
                // whatever the speed. Example: speed 20 gives gravity 38, jump ≈ 19.5, apex 380/76
                // = 5.
                gravity = speed * 1.9f;
                jump = Mathf.Sqrt(gravity * 10f);
                // Animation plays at normal rate when speed reaches 30.
                _animator.speed = speed / 30f;
            }
        }

        // Jump Land 
        if (_lastJumpTime > 0f && _isJumping)
        {
            // The 0.1 s grace keeps the grounded state at takeoff from counting as a landing.
            if (_lastJumpTime < Time.time - 0.1f)
            {
                if (_characterController.isGrounded)
                {
                    _isJumping = false;
                    _lastJumpTime = -1f;
                    JumpLandEffect.SetActive(true);
                    // This is a ground pound only for a jump started above y 4 (_highJump) that
                    // was slammed down by DoSlide in midair (_highLand) and landed below y 1.
                    // Example: a jump from a roof at y 5, slammed down onto the road.
                    if (_move.y <= -2f && _highJump)
                    {
                        if (myTransform.position.y < 1f && _highLand)
                        {
                            bool linedUpToCar = false;
                            // Every Car or Van with a rigidbody within 70 units is hit, not just
                            // the one below.
                            Collider[] colliders = Physics.OverlapSphere(myTransform.position, 70f);
                            for (int i = 0; i < colliders.Length; i++)
                            {
                                if (colliders[i].attachedRigidbody)
                                {
                                    if (colliders[i].tag == "Car" || colliders[i].tag == "Van")
                                    {
                                        linedUpToCar = true;
                                        colliders[i].GetComponent<CarMove>().OnBigJump(myTransform.forward);
                                        GameObject smashEffect = PoolManager.current.GetHighJumpCarSmashEffect();
                                        if (smashEffect != null)
                                        {
                                            smashEffect.transform.position = colliders[i].transform.position + myTransform.forward;
                                            smashEffect.SetActive(true);
                                        }
                                        GameObject smokeEffect = PoolManager.current.GetSmokeTrail();
                                        if (smokeEffect != null)
                                        {
                                            smokeEffect.transform.position = colliders[i].transform.position;
                                            smokeEffect.transform.parent = colliders[i].transform;
                                            smokeEffect.SetActive(true);
                                            DisableEffect(smokeEffect, 10f);
                                        }
                                        MissionManager.current.OnGroundPound(colliders[i].tag);
                                        UIManager.current.OnCarSmash(colliders[i].tag);
                                    }
                                }
                            }

                            // Turning it off and on restarts the effect even if it is still
                            // active.
                            GroundPoundEffect.SetActive(false);
                            GroundPoundEffect.SetActive(true);
                            if (linedUpToCar)
                            {
                                SoundManager.current.PlayHighJumpLandSuccess();
                                // WaitForSeconds runs on scaled time, so at the 0.2 time scale set
                                // by SlowMotion this 0.3 s lasts about 1.5 real seconds.
                                SlowMotion(0.3f);
                                RhinboCamera.current.ShakeSide();
                            }
                            else
                                SoundManager.current.PlayHighJumpLand();
                        }
                        else
                        {
                            if (_lastColliderTag == "VehicleRoof" || _lastColliderTag == "Ramp")
                                SoundManager.current.PlayJumpLandOnVehicles();
                            else
                                SoundManager.current.PlayJumpLandOnRoad();

                        }
                    }
                    else
                    {
                        if (_lastColliderTag == "VehicleRoof" || _lastColliderTag == "Ramp")
                            SoundManager.current.PlayJumpLandOnVehicles();
                        else
                            SoundManager.current.PlayJumpLandOnRoad();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Adds the absolute movement along whichever axis the character faces, then applies lane
    /// correction, gravity and the final controller move. Example: facing +x and moving from x=10
    /// to x=10.2 adds 0.2. While dead the amount is subtracted instead.
    /// </summary>
    void FixedUpdate()
    {
        Vector3 direction = myTransform.forward;

        float movingAmount = 0f;

        // For X Axis Distance Tracking
        if (Mathf.Abs(direction.x) > 0.5f)
        {
            movingAmount = Mathf.Abs(myTransform.position.x - _lastPosition.x);
            if (_isDead)
                movingAmount = -movingAmount;
            Distance += movingAmount;
            TrackDistance += movingAmount;
        }
        // For Z Axis Distance Tracking
        else if (Mathf.Abs(direction.z) > 0.5f)
        {
            movingAmount = Mathf.Abs(myTransform.position.z - _lastPosition.z);
            if (_isDead)
                movingAmount = -movingAmount;
            Distance += movingAmount;
            TrackDistance += movingAmount;
        }

        _lastPosition = myTransform.position;

        // Dodge Move
        float dodgeTime = speed * 7f / 25f;
        if (_isRunning && !_isDead)
        {
            // X Axis
            if (Mathf.Abs(direction.x) > 0.5f)
            {

                // Only the unit direction is stored here; speed is applied in the Move call at the
                // end.
                _move.x = direction.x; // Need this for the animation
                _move.z = 0f;

                // Correct Lane
                float factor = _currentLane;
                if (direction.x < 0)
                {
                    factor = -_currentLane;
                }
                // No lane correction happens until a Ground collider has been recorded after a
                // turn or a revive.
                if (_ground != Vector3.zero)
                {
                    // Target z is ground.z - lane * factor. Example: lane 3, lane index 1, facing
                    // +x, ground z 50 gives a target z of 47.
                    myTransform.position = Vector3.Lerp(myTransform.position, new Vector3(myTransform.position.x, myTransform.position.y, _ground.z - (lane * factor)), Time.deltaTime * dodgeTime);

                    if (_isDodging)
                    {
                        float _distance = Vector3.Distance(myTransform.position, new Vector3(myTransform.position.x, myTransform.position.y, _ground.z - (lane * factor)));
                        // The dodge ends within 0.2 units of the target on this axis, and within
                        // 0.1 units on the Z axis below.
                        if (_distance < 0.2f)
                        {
                            _isDodging = false;
                            _animator.SetFloat("Turn", 0f);
                            _dodgeTurnAmount = 0f;
                        }
                        else if (Mathf.Abs(_dodgeTurnAmount) > 0f && _stopDogdeTurn)
                        {
                            // After the ramp-up coroutine finishes, the Turn value eases back to 0
                            // until the target is reached.
                            _dodgeTurnAmount = Mathf.Lerp(_dodgeTurnAmount, 0f, Time.deltaTime * 10f);
                            _animator.SetFloat("Turn", _dodgeTurnAmount);
                        }
                    }
                }

            }
            else if (Mathf.Abs(direction.z) > 0.5)
            {

                _move.z = direction.z; // Need this for the animation
                _move.x = 0f;

                // Correct Lane
                float factor = _currentLane;
                // Facing +z flips the sign, so lane 1 gives x = ground.x + lane, which is the
                // right side when facing +z.
                if (direction.z > 0)
                {
                    factor = -_currentLane;
                }
                if (_ground != Vector3.zero)
                {
                    myTransform.position = Vector3.Lerp(myTransform.position, new Vector3(_ground.x - (lane * factor), myTransform.position.y, myTransform.position.z), Time.deltaTime * dodgeTime);

                    if (_isDodging)
                    {
                        float _distance = Vector3.Distance(myTransform.position, new Vector3(_ground.x - (lane * factor), myTransform.position.y, myTransform.position.z));
                        if (_distance < 0.1f)
                        {
                            _isDodging = false;
                            _animator.SetFloat("Turn", 0f);
                            _dodgeTurnAmount = 0f;
                        }
                        else if (Mathf.Abs(_dodgeTurnAmount) > 0f && _stopDogdeTurn)
                        {
                            _dodgeTurnAmount = Mathf.Lerp(_dodgeTurnAmount, 0f, Time.deltaTime * 10f);
                            _animator.SetFloat("Turn", _dodgeTurnAmount);
                        }
                    }
                }


            }

        }
        else
            _move.z = _move.x = 0;

        // Gravity is applied only while airborne. Grounded contact sets _move.y to -2 in
        // OnControllerColliderHit.
        if (!_characterController.isGrounded)
        {
            _move.y -= gravity * Time.deltaTime;
        }

        // Speed along the dominant axis feeds the animator's Forward parameter. It is zero while
        // dead or not running.
        _forwardAmount = Mathf.Abs(_move.z);
        if (_forwardAmount <= 0.5f)
            _forwardAmount = Mathf.Abs(_move.x);


        // During a turn only vertical motion is applied, so the rotation happens in place.
        if (_isTurning)
        {
            _move.z = 0f;
            _move.x = 0f;
        }

        // Final Movement Speed
        _characterController.Move(new Vector3(_move.x * speed, _move.y, _move.z * speed) * Time.deltaTime);

        // Animation
        UpdateAnimator(_move);
    }


    /// <summary>
    /// Runs for each surface the CharacterController touches during Move. It sorts the hit by tag
    /// into death, car smash, roof and ground handling.
    /// </summary>
    void OnControllerColliderHit(ControllerColliderHit hit)
    {

        _lastColliderTag = hit.gameObject.tag;

        // Rage or invisibility can smash Wall and BigCar in OnWallHit; Blockade always kills.
        if (hit.gameObject.tag == "Wall" || hit.gameObject.tag == "BigCar" || hit.gameObject.tag == "Blockade")
        {
            if (!_isDead)
                OnWallHit(hit.gameObject);
        }
        // A Van kills like a wall unless it is already destroyed or the character is raging or
        // invisible. A Van without CarMove is ignored.
        if (hit.gameObject.tag == "Van" && !_isDead)
        {
            CarMove carScript = hit.gameObject.GetComponent<CarMove>();
            if (carScript)
            {
                if (carScript.Destroyed || IsRageMode() || IsInvisible())
                    OnCarHit(hit.gameObject);
                else
                    OnWallHit(hit.gameObject);
            }
        }
        if (hit.gameObject.tag == "Car" && !_isDead)
            OnCarHit(hit.gameObject);


        // _lastColliderTag was just set from this hit, so this also tests the hit's own tag.
        if (hit.gameObject.tag == "VehicleRoof" || _lastColliderTag == "Ramp")
        {
            // A small downward velocity keeps the controller pressed into the surface so
            // isGrounded stays true between frames.
            if (!_isSaveMeRunning)
                _move.y = -2f;

            isOnVehicleRoof = true;
            _followCamera = true;
        }
        if (hit.gameObject.tag == "Ground" && _isRunning)
        {
            if (!_isSaveMeRunning)
                _move.y = -2f;

            isOnVehicleRoof = false;
            _followCamera = true;
            // The collider's bounds center becomes the lane reference for FixedUpdate's
            // correction.
            _ground = hit.collider.bounds.center;
            if (_shouldFixLane)
            {
                // Lane is chosen from the z offset to the ground center: more than 1 gives -1,
                // less than -1 gives 1, otherwise 0.
                if (Mathf.Abs(myTransform.forward.x) > 0.5f)
                {
                    if (myTransform.position.z - _ground.z > 1f)
                        _currentLane = -1;
                    else if (myTransform.position.z - _ground.z < -1f)
                        _currentLane = 1;
                    else
                        _currentLane = 0;
                }
                _shouldFixLane = false;
            }
        }
    }

    /// <summary>
    /// Handles the same death and smash tags for physics collisions. It does not update ground or
    /// roof state.
    /// </summary>
    private void OnCollisionEnter(Collision hit)
    {
        _lastColliderTag = hit.gameObject.tag;

        if (hit.gameObject.tag == "Car" && !_isDead)
            OnCarHit(hit.gameObject);
        if (hit.gameObject.tag == "Van" && !_isDead)
        {
            CarMove carScript = hit.gameObject.GetComponent<CarMove>();
            if (carScript)
            {
                if (carScript.Destroyed || IsRageMode() || IsInvisible())
                    OnCarHit(hit.gameObject);
                else
                    OnWallHit(hit.gameObject);
            }
        }

        if (hit.gameObject.tag == "Wall" || hit.gameObject.tag == "BigCar" || hit.gameObject.tag == "Blockade")
        {
            if (!_isDead)
                OnWallHit(hit.gameObject);
        }

    }

    /// <summary>
    /// In rage or invisibility, a Wall or BigCar is deactivated and credited to missions and
    /// sensors. Anything else kills the character, with a backward impact, an upward bounce and a
    /// death sound.
    /// </summary>
    private void OnWallHit(GameObject hit)
    {
        if (IsRageMode() || IsInvisible())
        {
            if (hit.tag == "Wall" || hit.tag == "BigCar")
            {
                for (int i = 0; i < 2; i++)
                {
                    RageModeObstacleHitEffects[i].transform.position = myTransform.position + myTransform.forward * (2 - i) * 3f + myTransform.up * 3f;
                    RageModeObstacleHitEffects[i].transform.parent = myTransform;
                    RageModeObstacleHitEffects[i].SetActive(true);
                }
                RhinboCamera.current.ShakeSide();
                MissionManager.current.OnSmashObstacle(hit.name);
                UpdateSensorOnSmash(hit.GetInstanceID());
                hit.SetActive(false);
                SoundManager.current.PlayRageModeHitObstacle();
                // One smash ends rage mode unless invisibility is still running.
                if (_invisibleModeTime == 0f)
                    StopRageMode();
                return;
            }
        }
        KilledByCollider = hit.name;
        if (hit.transform.parent)
            KilledByCollider += ":" + hit.transform.parent.name;

        _isDead = true;
        _isRunning = false;
        _animator.SetTrigger("WallHit");
        // Backward knockback of 200 / 3 ≈ 66.7, plus an upward bounce of half the jump velocity.
        AddImpact(-myTransform.forward, 200f);
        _move.y = jump / 2f;
        if (hit.CompareTag("Van"))
            SoundManager.current.PlayCarHit();
        else
            SoundManager.current.PlayObstacleHit();
        OnDeath();
    }

    /// <summary>
    /// Lets each sensor drop the smashed object by its instance id.
    /// </summary>
    void UpdateSensorOnSmash(int _instanceId)
    {
        for (int i = 0; i < Sensors.Length; i++)
        {
            Sensors[i].OnSmash(_instanceId);
        }
    }

    void DisableEffect(GameObject _effect, float time)
    {
        StartCoroutine(_DisableEffect(_effect, time));
    }
    /// <summary>
    /// Waits the given time plus a further 2 s, then detaches the effect from whatever it followed
    /// and deactivates it. The branch on _isRunning only adds a one-frame wait.
    /// </summary>
    IEnumerator _DisableEffect(GameObject _effect, float time)
    {
        yield return new WaitForSeconds(time);
        if (!_isRunning)
            yield return null;
        yield return new WaitForSeconds(2f);
        _effect.transform.parent = null;
        _effect.SetActive(false);
        yield return null;
    }
    /// <summary>
    /// Raging, invisible, or charging into a smashable car destroys it, and missions and UI are
    /// credited only if it was not already destroyed. Otherwise a destroyed car is knocked aside
    /// harmlessly, an intact car kills, and an object without CarMove has no effect.
    /// </summary>
    private void OnCarHit(GameObject hit)
    {
        bool killedByCarHit = false;
        CarMove carScript = hit.gameObject.GetComponent<CarMove>();

        if (IsRageMode() || IsInvisible() || ((_isCharging) && carScript.IsSmashable()))
        {
            if (carScript)
            {
                if (!carScript.Destroyed)
                {
                    MissionManager.current.OnSmashPoliceCar(hit.tag);
                    UIManager.current.OnCarSmash(hit.tag);
                }
                SoundManager.current.PlaySmashCar();
                hit.gameObject.GetComponent<CarMove>().OnHit(myTransform.forward);
                GameObject smashEffect = PoolManager.current.GetSmashEffect();
                if (smashEffect != null)
                {
                    smashEffect.transform.position = hit.transform.position;
                    smashEffect.transform.parent = hit.transform;
                    smashEffect.SetActive(true);
                    DisableEffect(smashEffect, 5f);
                }
                GameObject smokeEffect = PoolManager.current.GetSmokeTrail();
                if (smokeEffect != null)
                {
                    smokeEffect.transform.position = hit.transform.position;
                    smokeEffect.transform.parent = hit.transform;
                    smokeEffect.SetActive(true);
                    DisableEffect(smokeEffect, 10f);
                }
                // Plays the character's own smash effect in addition to the pooled one on the car.
                SmashEffect.SetActive(true);
            }
        }
        else
        {
            if (carScript)
            {
                if (carScript.Destroyed)
                {
                    SoundManager.current.PlaySmashCar();
                    hit.gameObject.GetComponent<CarMove>().OnHit(myTransform.forward);
                    GameObject smashEffect = PoolManager.current.GetSmashEffect();
                    if (smashEffect != null)
                    {
                        smashEffect.transform.position = hit.transform.position;
                        smashEffect.transform.parent = hit.transform;
                        smashEffect.SetActive(true);
                        DisableEffect(smashEffect, 5f);
                    }
                }
                else
                {
                    killedByCarHit = true;
                }
            }
            if (killedByCarHit)
            {
                KilledByCollider = hit.name;
                _isDead = true;
                _isRunning = false;
                _animator.SetTrigger("WallHit");
                AddImpact(-myTransform.forward, 200f);
                _move.y = jump / 2f;
                SoundManager.current.PlayCarHit();
                OnDeath();
            }
        }

    }

    /// <summary>
    /// Dispatches trigger contacts by tag: coins, pickups, junctions, track entry, track spawn
    /// points and tutorials.
    /// </summary>
    void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "Coin")
        {
            CollectCoin(collider.gameObject);
        }
        if (collider.tag == "Pickups")
        {
            CollectPickups(collider.gameObject);
        }

        if (collider.gameObject.tag == "Turn")
        {
            // Records the junction so _turn can snap to its center and OnDeath can tell the
            // character died inside it.
            _turnColliderPosition = collider.bounds.center;
            _junctionName = collider.gameObject.name;
            if (!_isDead)
                _junctionRotation = myTransform.rotation.eulerAngles;

            // During head start the turn is random among the letters S, L and R in the junction's
            // name, and S means continuing straight. Example: a junction named with L and R turns
            // either way with even odds.
            if (_headStart)
            {
                string choice = string.Empty;
                if (collider.gameObject.name.Contains("S"))
                    choice += "S";
                if (collider.gameObject.name.Contains("L"))
                    choice += "L";
                if (collider.gameObject.name.Contains("R"))
                    choice += "R";

                string selectedChoice = choice.Substring(Random.Range(0, choice.Length), 1);
                if (selectedChoice == "R")
                {
                    TurnRight();
                }
                if (selectedChoice == "L")
                {
                    TurnLeft();
                }
            }
            else
            {
                // Outside head start, a turn is allowed while inside the trigger, and a buffered
                // swipe from the last 0.3 s is applied if the junction offers that direction.
                _allowTurn = true;

                if (_lastSwipeTime > Time.time - 0.3f)
                {
                    if (lastSwipe == SwipeDirections.Right)
                    {
                        if (collider.gameObject.name.Contains("R"))
                        {
                            TurnRight();
                        }
                    }
                    if (lastSwipe == SwipeDirections.Left)
                    {
                        if (collider.gameObject.name.Contains("L"))
                        {
                            TurnLeft();
                        }
                    }
                }
            }


            _lineChangeForce = Vector3.zero;
        }

        if (collider.gameObject.tag == "Entry")
        {
            // Each new track restarts TrackDistance. GameManager receives the root object of the
            // track.
            TrackDistance = 0f;
            GameManager.current.OnTrackEnter(collider.transform.root.gameObject);
        }
        // Spawns the next track, passing the entered tile's root and the spawn tag.
        if (collider.gameObject.tag == "S-Spawn" || collider.gameObject.tag == "R-Spawn" || collider.gameObject.tag == "L-Spawn")
        {
            GameManager.current.SpawnTrack(collider.transform.root.gameObject, collider.gameObject.tag);
        }
        if (collider.gameObject.tag == "Tutorial")
        {
            UIManager.current.ShowTutorial(collider.gameObject.name);
        }

    }

    /// <summary>
    /// Leaving the junction makes left and right swipes dodge again.
    /// </summary>
    void OnTriggerExit(Collider collider)
    {
        if (collider.gameObject.tag == "Turn")
        {
            _turnColliderPosition = Vector3.zero;
            _allowTurn = false;
            _junctionName = string.Empty;
        }
    }

    /// <summary>
    /// Deactivates the coin and spawns a pooled effect parented to the character so it moves along.
    /// Value depends on the name: redcoin is 2, bluecoin is 3, and anything else is 1.
    /// </summary>
    void CollectCoin(GameObject _coin)
    {
        _coin.transform.parent = null;
        _coin.SetActive(false);
        GameObject collectStart = PoolManager.current.GetCollectStartEffect();
        collectStart.transform.position = _coin.transform.position + myTransform.forward;
        collectStart.SetActive(true);
        collectStart.transform.parent = myTransform;
        int coinMultiplayer = 1;
        if (_coin.name == "redcoin")
        {
            coinMultiplayer = 2;
        }
        if (_coin.name == "bluecoin")
        {
            coinMultiplayer = 3;
        }
        UIManager.current.OnCollectCoins(coinMultiplayer);
        MissionManager.current.OnCoinCollect(coinMultiplayer);
    }
    /// <summary>
    /// Routes a pickup by exact GameObject name. An unknown name still plays the pickup effect and
    /// sound and is reported to missions.
    /// </summary>
    void CollectPickups(GameObject _item)
    {
        if (_item.name == "Money Bag")
        {
            UIManager.current.OnCoinBagColllect();
        }
        if (_item.name == "Magnet")
        {
            UIManager.current.OnMagnetCollect();
        }
        if (_item.name == "Coin Multiplayer")
        {
            UIManager.current.OnCoinMultiplayerCollect();
        }
        if (_item.name == "Score Multiplayer")
        {
            UIManager.current.OnScoreBoosterCollect();
        }
        if (_item.name == "Instarage")
        {
            UIManager.current.OnInstaRageCollect();
        }
        if (_item.name == "Big Bucks")
        {
            UIManager.current.OnBigBucksCollect();
        }
        if (_item.name == "Head Start")
        {
            SessionManager.current.HeadStarts++;
        }
        if (_item.name == "Key Card")
        {
            SessionManager.current.KeyCards++;
        }

        _item.transform.parent = null;
        _item.SetActive(false);
        GameObject collectStart = PoolManager.current.GetCollectStartEffect();
        collectStart.transform.position = _item.transform.position + myTransform.forward;
        collectStart.SetActive(true);
        collectStart.transform.parent = myTransform;
        SoundManager.current.PlayItemPickup();
        MissionManager.current.OnBoosterCollect(_item.name);
    }
    /// <summary>
    /// Stops rage mode, which resets the tint, and starts the timed death sequence.
    /// </summary>
    void OnDeath()
    {
        if (_junctionName != string.Empty)
        {
            _allowTurn = true;
        }
        StopRageMode();
        StartCoroutine(_OnDeath());
    }
    /// <summary>
    /// Shows the death effect 0.25 s after the hit, waits 0.19 s more, then waits until the body is
    /// grounded before the impact sound, rock effect and GameManager notification. All waits use
    /// scaled time.
    /// </summary>
    IEnumerator _OnDeath()
    {
        yield return new WaitForSeconds(0.25f);
        DeathEffect.SetActive(true);
        yield return new WaitForSeconds(0.19f);
        while (!_characterController.isGrounded)
        {
            yield return null;
        }
        SoundManager.current.PlayDeathGroundImpact();
        GroundRockHitEffect.transform.parent = null;
        GroundRockHitEffect.SetActive(true);
        GameManager.current.OnDeath();

        yield return null;
    }


    public bool IsDead()
    {
        return _isDead;
    }
    /// <summary>
    /// Reports false during a save-me run even while _isRunning is set.
    /// </summary>
    public bool IsRunning()
    {
        if (_isSaveMeRunning)
            return false;
        return _isRunning;
    }
    public bool IsDodging()
    {
        return _isDodging;
    }
    public bool IsSliding()
    {
        return _isSliding;
    }
    public bool IsGrounded()
    {
        return _characterController.isGrounded;
    }
    /// <summary>
    /// True only during a jump while the controller moves downward.
    /// </summary>
    public bool IsFalling()
    {
        if (_isJumping)
        {
            if (_characterController.velocity.y < 0)
                return true;
        }

        return false;
    }
    public bool IsRageMode()
    {
        if (RageModeActiveTime > 0f)
            return true;
        return false;
    }
    public bool IsMagnetActive()
    {
        if (Magnet.activeSelf)
            return true;

        return false;
    }
    public int GetCurrentLane()
    {
        return _currentLane;
    }
    public Vector3 GetGroundPosition()
    {
        return _ground;
    }
    public bool IsCharging()
    {
        return _isCharging;
    }
    public bool IsJumping()
    {
        return _isJumping;
    }
    public bool CameraFollow()
    {
        return _followCamera;
    }



    /// <summary>
    /// Saves the current speed as the default and raises the cap and acceleration so speed keeps
    /// growing during the run.
    /// </summary>
    public void StartRun()
    {
        _defaultSpeed = speed;
        SpeedCap = 100f;
        Acceleration = 0.06f;
        _isRunning = true;
    }

    public void DoJump()
    {
        if (_isDead)
            return;
        // The camera stops following and the roof flag clears even when the jump itself is refused
        // because the character is already in the air.
        _followCamera = false;
        isOnVehicleRoof = false;
        if (_isRunning && !_isJumping && !_isDead)
        {
            SlideEffect.SetActive(false);
            if (JumpLandEffect.activeInHierarchy)
                JumpLandEffect.SetActive(false);
            _animator.SetTrigger("CancelSlide");
            _highLand = false;
            _isJumping = true;
            _isCharging = false;
            _isSliding = false;
            _move.y = jump;
            _lastJumpTime = Time.time;
            SoundManager.current.PlayJump();
            // A jump started above y 4 counts as high and can end in a ground pound.
            if (myTransform.position.y > 4f)
                _highJump = true;
            else
                _highJump = false;
            RhinboSensor frontSensor = GetSensor("AutoPilot Front Sensor");
            MissionManager.current.OnJump(frontSensor.isJumpBarier);
        }
    }

    /// <summary>
    /// On the ground, a car ahead on the front sensor turns the slide into a charge. In midair it
    /// slams the character down by subtracting 40 from the vertical velocity and marks _highLand.
    /// Example: rising at 8 becomes -32.
    /// </summary>
    public void DoSlide()
    {
        if (_isRunning && !_isSliding && !_isJumping && !_isDead)
        {
            RhinboSensor frontSensor = GetSensor("AutoPilot Front Sensor");
            if (frontSensor && frontSensor.IsCar())
            {
                DoCharge();
            }
            else
            {
                _isCharging = false;
                _isSliding = true;
                _animator.SetTrigger("Slide");
                SoundManager.current.PlaySlide();
                StartCoroutine(_doSlide());
                MissionManager.current.OnSlide(frontSensor.isSlideBarier);
            }
        }
        if (_isJumping)
        {
            if (myTransform.position.y > 6f)
                SoundManager.current.PlayStartHighJump();
            else
                SoundManager.current.PlayJump();

            _highLand = true;
            _move.y -= 40;
        }
    }

    /// <summary>
    /// Shrinks the controller to height 2 centered at y 1 for 0.7 s, then restores the saved
    /// values.
    /// </summary>
    IEnumerator _doSlide()
    {
        float __height = _characterController.height;
        Vector3 __center = _characterController.center;

        _characterController.height = 2f;
        _characterController.center = new Vector3(0, 1.0F, 0);
        SlideEffect.SetActive(false);
        SlideEffect.SetActive(true);
        yield return new WaitForSeconds(0.7f);

        _characterController.height = __height;
        _characterController.center = __center;
        _isSliding = false;

        yield return null;
    }
    /// <summary>
    /// Hands steering to the autopilot at full speed. Invisibility lasts the head-start time plus 3
    /// s, so its last 3 s blink.
    /// </summary>
    public void GoHeadStart()
    {
        if (_isDead)
            return;

        _headStart = true;
        RageModeEffect.SetActive(true);
        RhinboAutoPilot.current.IsActive = true;
        speed = SpeedCap;
        _invisibleModeTime = UIManager.current.HeadStartActiveTime + 3f;
    }
    /// <summary>
    /// Restores the default speed and gives 3 s of invisibility.
    /// </summary>
    public void StopHeadStart()
    {
        _headStart = false;
        RageModeEffect.SetActive(true);
        RhinboAutoPilot.current.IsActive = false;
        speed = _defaultSpeed;

        _invisibleModeTime = 3f;
    }

    /// <summary>
    /// Opens a 0.5 s window in which OnCarHit destroys smashable cars.
    /// </summary>
    public void DoCharge()
    {
        if (_isRunning && !_isCharging && !_isDead && !_isJumping && !_isSliding && !_isCharging)
        {
            _isCharging = true;
            _animator.SetTrigger("Charge");
            SoundManager.current.PlayCharge();
            StartCoroutine(_doCharge());
        }
    }

    IEnumerator _doCharge()
    {
        ChargeEffect.SetActive(true);
        yield return new WaitForSeconds(0.5f);

        _isCharging = false;

        yield return null;
    }

    /// <summary>
    /// Refused when the right sensor is blocked or sees a ramp. It works only from lane 0 or -1, so
    /// the lane never exceeds 1. The lane changes at once, and FixedUpdate then moves the character
    /// toward it.
    /// </summary>
    public void DodgeRight()
    {
        if (_isDead)
            return;

        if (IsSensorBlocked("RightDodge") || GetSensor("RightDodge").isRamp)
            return;

        if (_currentLane <= 0)
        {
            _stopDogdeTurn = false;
            StartCoroutine(_DodgeRight());
            _isDodging = true;
            SoundManager.current.PlayDodge();
            _currentLane += 1;
        }
    }

    /// <summary>
    /// Ramps the Turn parameter by 0.1 per frame to 0.5 over five frames, then lets FixedUpdate
    /// ease it back.
    /// </summary>
    IEnumerator _DodgeRight()
    {
        _dodgeTurnAmount = 0f;
        for (int p = 0; p < 5; p++)
        {
            _dodgeTurnAmount += 0.1f;
            _animator.SetFloat("Turn", _dodgeTurnAmount);
            yield return null;
        }
        _stopDogdeTurn = true;
        yield return null;
    }

    /// <summary>
    /// Mirror of DodgeRight: works only from lane 0 or 1, so the lane never goes below -1.
    /// </summary>
    public void DodgeLeft()
    {
        if (_isDead)
            return;
        if (IsSensorBlocked("LeftDodge") || GetSensor("LeftDodge").isRamp)
            return;

        if (_currentLane >= 0)
        {
            _stopDogdeTurn = false;
            StartCoroutine(_DodgeLeft());
            _isDodging = true;
            _currentLane -= 1;
            SoundManager.current.PlayDodge();
        }
    }

    /// <summary>
    /// Ramps the Turn parameter down to -0.5 over five frames.
    /// </summary>
    IEnumerator _DodgeLeft()
    {
        _dodgeTurnAmount = 0f;
        for (int p = 0; p < 5; p++)
        {
            _dodgeTurnAmount -= 0.1f;
            _animator.SetFloat("Turn", _dodgeTurnAmount);
            yield return null;
        }
        _stopDogdeTurn = true;
        yield return null;
    }

    /// <summary>
    /// Limited to one turn per 0.5 s. Clearing _ground stops lane correction toward the old road
    /// until a new Ground contact is recorded.
    /// </summary>
    public void TurnRight()
    {
        if (_isDead)
            return;

        if (_lastTurnTime < Time.time - 0.5f)
        {
            SoundManager.current.PlayDodge();
            _lastTurnTime = Time.time;
            _allowTurn = false;
            _ground = Vector3.zero;
            StartCoroutine(_turn(1));
        }
    }

    public void TurnLeft()
    {
        if (_isDead)
            return;

        if (_lastTurnTime < Time.time - 0.5f)
        {
            SoundManager.current.PlayDodge();
            _lastTurnTime = Time.time;
            _allowTurn = false;
            _ground = Vector3.zero;
            StartCoroutine(_turn(-1));
        }
    }

    /// <summary>
    /// Picks the new lane from the offset to the junction center along the old forward axis and
    /// snaps the position to it. It then rotates 10 degrees per frame for nine frames and sets the
    /// exact final rotation to remove drift. Example: turning right while facing +x with junction x
    /// 100, position x 99 and lane 3 gives lane 1 and x 97.
    /// </summary>
    IEnumerator _turn(int direction)
    {
        _isTurning = true;

        // Lane snapping while moving along the X axis
        if (Mathf.Abs(myTransform.forward.x) > 0.5f)
        {
            if (_turnColliderPosition.x - myTransform.position.x > 0.5f)
            {
                _currentLane = direction;
            }
            else if (_turnColliderPosition.x - myTransform.position.x < -0.5f)
            {
                _currentLane = -direction;
            }
            else
            {
                _currentLane = 0;
            }

            Vector3 pos = myTransform.position;
            pos.x = _turnColliderPosition.x - (lane * _currentLane * direction);
            myTransform.position = pos;

            // The lane is negated when the old forward was negative, so its sign matches
            // FixedUpdate's convention for the new heading.
            if(myTransform.forward.x < -0.5f)
                _currentLane = -_currentLane;
        }

        // Lane snapping while moving along the Z axis
        if (Mathf.Abs(myTransform.forward.z) > 0.5f)
        {
            if (_turnColliderPosition.z - myTransform.position.z > 0.5f)
            {
                _currentLane = direction;
            }
            else if (_turnColliderPosition.z - myTransform.position.z < -0.5f)
            {
                _currentLane = -direction;
            }
            else
            {
                _currentLane = 0;
            }

            Vector3 pos = myTransform.position;
            pos.z = _turnColliderPosition.z - (lane * _currentLane * direction);
            myTransform.position = pos;

            if (myTransform.forward.z < -0.5f)
                _currentLane = -_currentLane;
        }
        // Computed before rotating so the end result is exactly 90 degrees from the start.
        Vector3 finalRotation = myTransform.localRotation.eulerAngles + new Vector3(0f, 90 * direction, 0f);

        float _rotAmount = 0f;
        // The Turn parameter rises by 0.1 for five frames and falls for four, then is zeroed.
        for (int i = 0; i < 9; i++)
        {
            if (i < 5)
            {
                _rotAmount += direction * 0.1f;
            }
            else
            {
                _rotAmount -= direction * 0.1f;
            }
            _animator.SetFloat("Turn", _rotAmount);
            myTransform.Rotate(new Vector3(0f, 10 * direction, 0f));
            yield return null;
        }
        _animator.SetFloat("Turn", 0f);
        myTransform.rotation = Quaternion.Euler(finalRotation);
        _isTurning = false;
        yield return null;
    }

    /// <summary>
    /// Rage duration comes from the session. Update counts it down and flashes the tint.
    /// </summary>
    public void GoRageMode()
    {
        if (_isDead)
            return;

        SoundManager.current.PlayRageModeActivation();
        MissionManager.current.OnRageModeUse();
        SoundManager.current.OnRageModeActivation(true);
        RageModeActiveTime = SessionManager.current.GetRageModeDuration();
        RageModeEffect.SetActive(true);
    }

    /// <summary>
    /// Resets both tints to white and zeroes the timer. OnDeath and OnWallHit also call it.
    /// </summary>
    void StopRageMode()
    {
        SoundManager.current.OnRageModeActivation(false);
        Color color = Color.white;
        RhinboBody.material.SetColor("_TintColor", color);
        RhinboJacket.material.SetColor("_TintColor", color);
        RageModeActiveTime = 0f;
    }

    /// <summary>
    /// Sends damped forward amount, grounded state and vertical velocity to the animator. The
    /// JumpLeg parameter's sign comes from the run cycle.
    /// </summary>
    void UpdateAnimator(Vector3 move)
    {
        _animator.SetFloat("Forward", _forwardAmount, 0.1f, Time.deltaTime);
        _animator.SetBool("OnGround", _characterController.isGrounded);

        if (!_characterController.isGrounded)
        {
            _animator.SetFloat("Jump", _characterController.velocity.y);
        }

        // calculate which leg is behind, so as to leave that leg trailing in the jump animation
        // (This code is reliant on the specific run cycle offset in our animations,
        // and assumes one leg passes the other at the normalized clip times of 0.0 and 0.5)
        float runCycle =
            Mathf.Repeat(
            _animator.GetCurrentAnimatorStateInfo(0).normalizedTime + 0.2f, 1);

        // Example: normalized time 0.4 gives runCycle 0.6, so JumpLeg is -_forwardAmount.
        float jumpLeg = (runCycle < 0.5f ? 1 : -1) * _forwardAmount;
        if (_characterController.isGrounded)
        {
            _animator.SetFloat("JumpLeg", jumpLeg);
            // Each time the leg sign changes on a roof, one vehicle footstep sound plays.
            if (isOnVehicleRoof && lastLeg != jumpLeg)
            {
                lastLeg = jumpLeg;
                SoundManager.current.PlayJumpLandOnVehicles();
            }
        }
    }
    float lastLeg;
    // call this function to add an impact force:
    public void AddImpact(Vector3 dir, float force)
    {
        // Downward components are reflected upward. Example: a force of 200 backward adds about
        // 66.7 to the impact velocity.
        dir.Normalize();
        if (dir.y < 0) dir.y = -dir.y; // reflect down force on the ground
        _impact += dir.normalized * force / _mass;
    }

    /// <summary>
    /// Does nothing during head start.
    /// </summary>
    public void SlowMotion(float duration)
    {
        if (!_headStart)
            StartCoroutine(_SlowMotion(duration));
    }

    IEnumerator _SlowMotion(float duration)
    {
        // Restores the previous time scale after the scaled delay and hides the ground pound
        // effect.
        float _timeScale = Time.timeScale;
        Time.timeScale = 0.2f;
        yield return new WaitForSeconds(duration);
        Time.timeScale = _timeScale;
        GroundPoundEffect.SetActive(false);
    }

    /// <summary>
    /// IsMagnetActive reads the active state set here.
    /// </summary>
    public void ActivateMagnet(bool _activate)
    {
        Magnet.SetActive(_activate);
    }
}
