/*
 * Drives a third-person shooter character. Each frame, Update reads axis and key input plus the
 * one-shot flags set by Shoot, CanAim and Sit, turns them into state booleans, and pushes those
 * into Animator parameters. Most actions run in two phases: an input method sets an animator bool,
 * then a matching Wait method polls the state tag and normalized time on animator layers 0 to 2 to
 * clear that bool and apply the effect. FixedUpdate adds downward forces to the Rigidbody by jump
 * and fall state, and LateUpdate yaws the body from the camera unless cover, step-over or hit
 * handling has turned that off. While a grenade is held, a launch velocity is solved toward the
 * aim target and its arc is drawn into a LineRenderer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class TPSA_PlayerController : MonoBehaviour
{
    /// <summary>
    /// Taken from this GameObject in Awake and played by ReceiveDamage only when the GameSound
    /// preference is 1.
    /// </summary>
    private AudioSource hurtAudio;
    [Range(1, 100)]
    public float Health = 100;
    [Range(1, 100)]
    public float MaxHealth = 100;
    [Range(0, 5)]
    public int Bandages = 2;
    [Range(0, 5)]
    public int MaxBandages = 5;
    public float GravityForce = 70.0f;
    public int WeaponId = 1;
    /// <summary>
    /// Each hash is compared with AnimatorStateInfo.tagHash in currentStateInfoTag, so these match
    /// state tags, not state names or parameters.
    /// </summary>
    int NoWeaponHashTag = Animator.StringToHash("NoWeapon");
    int PickObjectHashTag = Animator.StringToHash("PickObject");
    int JumpHashTag = Animator.StringToHash("Jump");
    int FallHashTag = Animator.StringToHash("Fall");
    int LandHashTag = Animator.StringToHash("Land");
    int RollHashTag = Animator.StringToHash("Roll");
    int HealHashTag = Animator.StringToHash("Heal");
    int StartCoverHashTag = Animator.StringToHash("StartCover");
    int CoverHashTag = Animator.StringToHash("Cover");
    int HitHashTag = Animator.StringToHash("Hit");
    int GrenadeHashTag = Animator.StringToHash("Grenade");
    int AttackHashTag = Animator.StringToHash("Attack");
    /// <summary>
    /// Holds the TPSA_Jump.Type enum name chosen by CheckOrPassOverObstacle. StepOver and
    /// WaitStepOver use it directly as an animator bool name, and it is compared with "StepUp",
    /// "JumpOver" and "JumpWall".
    /// </summary>
    string jumpType = string.Empty;
    /// <summary>
    /// When false, LateUpdate stops yawing the body from the camera. Cover and StepOver clear it,
    /// and WaitUncover, StepOverEnd and WaitHit restore it.
    /// </summary>
    bool processCharRotation = true;
    public bool StartShoting;
    public bool gameOver;
    public JoystickEvent_camera _joyStickCamera;
    public UISlider HealthBar;
    public GameObject gameOverPanel;
    public GameObject gamePanel;
    public GameObject AdsManager;
    // States
    public bool IsFire = false;
    public bool IsAainming = false;
    public bool HasPickedAnyWeapon = false;
    public bool ShowScop = false;
    public bool IsSit = false;
    // Player References
    public CapsuleCollider PCollider;
    public TPSA_AimController AimController;
    public TPSA_IKArmSolver IKArmSolver;
    public TPSA_WeaponController PWController;
    public TPSA_PlayerCamera PCamera;
    public Animator PAnimator;
    public GameObject RagDoll;
    public LayerMask WalkableLayer;
    public float CurrentSpeed = 0.0f;
    public float CurrentHorizontalSpeed = 0.0f;
    public float TurnRate = 0.0f;
    public bool IsDead = false;
    public bool IsAimed = false;
    public bool IsCrouched = false;
    public bool CanTurn = false;
    public bool CanPickup = false;
    public bool IsHoldingWeapon = false;
    public bool IsShooting = false;
    public bool IsReloading = false;
    public bool IsGrounded = false;
    public bool IsAttacking = false;
    public bool IsHealing = false;
    public bool UseMelee = false;
    public bool IsInCover = false;
    public bool IsHoldingGrenade = false;
    public bool ForceAimForTesting = false;
    // Lobing/Trajectory
    public LineRenderer PredictionLine;
    Vector3 pTop = Vector3.zero;
    Vector3 pMiddle = Vector3.zero;
    Vector3 pDown = Vector3.zero;
    Transform PTransform;
    Rigidbody PRigidBody;
    bool startedJump = false;
    bool isPassingOver = false;
    bool isRolling = false;
    bool RollingStarted = false;
    bool isPickingObject = false;
    bool wasFalling = false;
    bool wasHealing = false;
    bool wasUncovering = false;
    TPSA_PickObject objectToPickup;
    /// <summary>
    /// Stores the earliest time of the next allowed shot or throw, not the time of the last one.
    /// </summary>
    float lastShootTime = 0.0f;
    /// <summary>
    /// Captured in Start so StepOverEnd can restore the capsule after shrinking it during a vault.
    /// </summary>
    float oldColliderHeight = 0.0f;
    /// <summary>
    /// Absolute world Y that ApplyJumpHeight lerps the body toward. It is not an offset.
    /// </summary>
    float jumpHeight = 0.0f;
    bool landed = false;
    float cameraX;
    bool reachCoverLimit;
    //lobbing vars
    float lob = 0.75f;
    /// <summary>
    /// Holds the spawn position from Start until the first held-grenade frame replaces it with a
    /// launch velocity. GetStartingVelocity exposes it.
    /// </summary>
    Vector3 startingVelocity = Vector3.zero;
    /// <summary>
    /// Runs after Awake, so PTransform and PAnimator are already set. It also locates the ad
    /// manager and the main camera's joystick component by tag.
    /// </summary>
    void Start()
    {
        HealthBar.sliderValue = MaxHealth;
        AdsManager = GameObject.FindGameObjectWithTag("AdManager");
        gameOverPanel.SetActive(false);

        _joyStickCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<JoystickEvent_camera>();
        if (PCollider != null)
        {
            oldColliderHeight = PCollider.height;
        }
        if (PRigidBody == null)
        {
            PRigidBody = rigidbody;
        }

        PTransform = transform;

        //initializes the prediction line.
        PredictionLine.SetWidth(0.2F, 0.2F);

        startingVelocity = PTransform.position;
    }

    /// <summary>
    /// Precomputes the probe points used by the vault and cover raycasts. setPlayerPoints repeats
    /// the same arithmetic later because the player moves.
    /// </summary>
    void Awake()
    {
        hurtAudio = gameObject.GetComponent<AudioSource>();
        if (AimController == null)
            AimController = gameObject.GetComponent<TPSA_AimController>();
        if (PAnimator == null)
            PAnimator = gameObject.GetComponent<Animator>();
        PTransform = transform;
        float hHeight = PTransform.lossyScale.y;
        float qHeight = hHeight / 2;

        Vector3 halfRaycast = new Vector3(0, hHeight + 1, 0);
        Vector3 qHalfRaycast = new Vector3(0, 0.5f, 0);
        Vector3 qqHalfRaycast = new Vector3(0, qHeight + 0.5f, 0);

        // With a Y scale of 1, pTop sits 3 units above the feet, pMiddle 2 units, and pDown 0.5
        // units.
        pTop = PTransform.position + Vector3.up + halfRaycast;
        pMiddle = PTransform.position + Vector3.up + qqHalfRaycast;
        pDown = PTransform.position + Vector3.up - qHalfRaycast;
    }

    /// <summary>
    /// Order matters. Input and state logic runs first, then the Wait methods react to the animator
    /// state, and IsGrounded is refreshed only afterwards. HandleInput and canInteract therefore
    /// see the previous frame's grounded value.
    /// </summary>
    void Update()
    {	
        // Crouching switches the capsule collider off entirely, and standing switches it back on.
        if (!IsCrouched){
            gameObject.GetComponent<CapsuleCollider>().enabled = true;
        }
        if (IsCrouched){
            gameObject.GetComponent<CapsuleCollider>().enabled = false;
        }
        HasPickedAnyWeapon = PWController.HasAnyWeapon();

        // Once Health reaches zero, IsDead latches and the rest of Update, FixedUpdate and
        // LateUpdate are skipped.
        if (Health <= 0)
            IsDead = true;

        if (IsDead)
        {
            PCamera.CanControll = false;
            return;
        }

        ApplySpeed();
        WeaponCheck();
        HandleInput();

        // Each Wait method polls the animator to finish an action that an input method started: it
        // clears the trigger bool once the tagged state is entered and applies effects at set
        // normalized times.
        WaitStartCover();
        WaitPickObject();
        WaitStepOver();
        WaitUncover();
        WaitRoll();
        WaitHeal();
        WaitHit();

        if (PAnimator.GetBool("Aim") != IsAimed)
            PAnimator.SetBool("Aim", IsAimed);

        if (PAnimator.GetBool("Grenade") != IsHoldingGrenade)
            PAnimator.SetBool("Grenade", IsHoldingGrenade);

        //handle grenade lobbing
        if (IsHoldingGrenade)
        {
            if (!PredictionLine.enabled)
            {
                PredictionLine.enabled = true;
            }

            // The arc starts at the camera's LookAt point and aims at the offset target from
            // GetTargetPosition, using -9.8 on Y as gravity.
            startingVelocity = GetTrajectoryVelocity(PCamera.LookAt.position, GetTargetPosition(), lob, new Vector3(0, -9.8f, 0));
            lob = Mathf.Clamp(lob, 0.1f, 1.5f);

            UpdatePredictionLine();
        }
        else
        {
            if (PredictionLine.enabled)
            {
                PredictionLine.enabled = false;
            }
        }

        if (PAnimator.GetBool("Turn") != CanTurn)
            PAnimator.SetBool("Turn", CanTurn);

        // Tests a capsule from the collider's centre to 0.98 below its bottom, radius 0.22,
        // against WalkableLayer only.
        IsGrounded = checkIsGrounded();

        AimController.Active = IsAimed;
        if (IKArmSolver != null)
            IKArmSolver.IsActive = IsHoldingWeapon;

        if (PCamera != null)
        {
            PCamera.IsAimed = IsAimed;
            PCamera.IsCrouched = IsCrouched;
        }

        LimitCoverMovement();
    }

    /// <summary>
    /// Rotation runs after animation so the body yaw set from the camera's AimX overrides the
    /// animated root rotation for this frame.
    /// </summary>
    void LateUpdate()
    {
        if (!IsDead && PCamera != null)
        {
            cameraX = PCamera.AimX;
            if (processCharRotation)
            {
                ProcessCharacterRotation();
            }
        }
    }

    /**
     * Uses a CapsuleCollider to check if the player is touching a floor
     */
    bool checkIsGrounded()
    {
        return Physics.CheckCapsule(PCollider.bounds.center, new Vector3(PCollider.bounds.center.x, PCollider.bounds.min.y - 0.98f, PCollider.bounds.center.z), 0.22f, WalkableLayer);
    }

    /// <summary>
    /// Repeats Awake's probe-point arithmetic from the current position, so callers must invoke it
    /// before each raycast that uses pTop, pMiddle or pDown.
    /// </summary>
    void setPlayerPoints() 
    {
        float hHeight = PTransform.lossyScale.y;
        float qHeight = hHeight / 2;

        Vector3 halfRaycast = new Vector3(0, hHeight + 1, 0);
        Vector3 qHalfRaycast = new Vector3(0, 0.5f, 0);
        Vector3 qqHalfRaycast = new Vector3(0, qHeight + 0.5f, 0);

        pTop = PTransform.position + Vector3.up + halfRaycast;
        pMiddle = PTransform.position + Vector3.up + qqHalfRaycast;
        pDown = PTransform.position + Vector3.up - qHalfRaycast;
    }

    /// <summary>
    /// During a jump, force is withheld until 65% of the Jump-tagged clip has played, so the vault
    /// arc rises first. startedJump clears once the state is left. Otherwise airborne frames get
    /// gravity plus fall and land tracking.
    /// </summary>
    void FixedUpdate()
    {
        if (IsDead) return;

        if (startedJump)
        {
            if (currentStateInfoTag(0) == JumpHashTag)
            {
                float an = currentAnimationTime(0);
                if (an > 0.65f)
                {
                    ApplyGravity();
                }
            }
            else
            {
                startedJump = false;
            }
        }
        else if (!IsGrounded)
        {
            ApplyGravity();
            FallLand();
        }
        else
        {
            FallLand();
        }

        // This runs in addition to the branch above, so an airborne character with forward speed
        // gets ApplyGravity twice in one step.
        if(!startedJump && CurrentSpeed > 0.0f)
        {
            ApplyGravity();
        }
    }

    void ProcessCharacterRotation()
    {
        if (PTransform == null) return;
		if (processCharRotation) 
		{
	        // Example: with AimX at 45, the body yaw becomes -36 degrees. X and Z Euler angles are
	        // forced to zero.
	        Vector3 v = new Vector3(0, cameraX * -0.8f, 0);
	        PTransform.localEulerAngles = v;
		}
    }

    /// <summary>
    /// Smooths raw axes into the animator blend parameters. At a factor of 0.09 per frame,
    /// releasing the stick from a speed of 1 gives 0.91, then about 0.83.
    /// </summary>
    void ApplySpeed()
    {
        float vertical = Input.GetAxis("Vertical");

        if (!CanTurn)
        {
            if (vertical != 0)
            {
                CurrentSpeed = Mathf.Lerp(CurrentSpeed, vertical, 0.09f);
            }
            else
            {
                // Speeds inside ±0.01 snap to exactly zero so the lerp does not approach zero
                // forever. Other code tests CurrentSpeed against 0.
                if (CurrentSpeed < -0.01f || CurrentSpeed > 0.01)
                    CurrentSpeed = Mathf.Lerp(CurrentSpeed, 0.0f, 0.09f);
                else
                    CurrentSpeed = 0.0f;
            }
        }
        else
        {
            // While turning in place, the raw axis is used unsmoothed.
            CurrentSpeed = vertical;
        }

        CurrentHorizontalSpeed = Mathf.Lerp(CurrentHorizontalSpeed, Input.GetAxis("Horizontal"), 0.2f);
        PAnimator.SetFloat("VerticalSpeed", CurrentSpeed);
        PAnimator.SetFloat("HorizontalSpeed", CurrentHorizontalSpeed);

        TurnRate = Mathf.Lerp(TurnRate, Input.GetAxis("Mouse X"), 0.1f);
        PAnimator.SetFloat("TurnRate", TurnRate);

        if (PAnimator.GetBool("Crouch") != IsCrouched)
            PAnimator.SetBool("Crouch", IsCrouched);
    }

    /// <summary>
    /// In a Fall-tagged state, the force vector keeps the current X velocity, pushes down by 1 and
    /// forward by CurrentSpeed×3, scaled by GravityForce. It is applied once in world space and
    /// once in local space.
    /// </summary>
    void ApplyGravity()
    {
        if (currentStateInfoTag(0) == FallHashTag)
        {
            Vector3 v = new Vector3(PRigidBody.velocity.x, -1, CurrentSpeed * 3);
            PRigidBody.AddForce(v * GravityForce);
            PRigidBody.AddRelativeForce(v * GravityForce);
        }
        else
        {
            Vector3 v = new Vector3(0, -1, 0);
            PRigidBody.AddForce(v * GravityForce);
            if (CurrentSpeed > 0.0f)
            {
                PRigidBody.AddRelativeForce(v * GravityForce);
            }
        }
    }

    /// <summary>
    /// Treats airborne as falling unless layer 0 is in a Roll-tagged state. wasFalling latches
    /// until the Land-tagged state is reached, and landed makes the Land bool go up only once per
    /// fall.
    /// </summary>
    void FallLand()
    {
        bool falling = false;
        if (!IsGrounded && currentStateInfoTag(0) != RollHashTag)
        {
            landed = false;
            falling = true;
        }

        if (falling && !wasFalling)
            wasFalling = true;

        if (PAnimator.GetBool("Fall") != falling)
            PAnimator.SetBool("Fall", falling);

        if (wasFalling && IsGrounded)
        {
            if (!landed)
            {
                if (!PAnimator.GetBool("Land"))
                {
                    landed = true;
                    PAnimator.SetBool("Land", true);
                }
            }

            if (currentStateInfoTag(0) == LandHashTag)
            {
                PAnimator.SetBool("Land", false);
                wasFalling = false;
            }
        }
    }

    void HandleInput()
    {
        if (IsDead) return;

        // Aiming, grenade holding and crouch toggles are only possible with a weapon and a
        // positive WeaponId, on the ground, and outside vaults, cover, rolls and healing. Any
        // other frame forces all three off.
        if (HasPickedAnyWeapon && WeaponId > 0 && !wasFalling && IsGrounded && !isPassingOver && !IsInCover && currentStateInfoTag(0) != RollHashTag && !isRolling && currentStateInfoTag(2) != HealHashTag && currentStateInfoTag(0) != CoverHashTag)
        {
            // IsSit is a one-shot request from Sit. It flips the crouch once and is cleared
            // whether or not it was used.
            if (IsSit)
                IsCrouched = !IsCrouched;
            IsSit = false;

            if (PWController.CurrentSelectedWeapon != null && PWController.CurrentSelectedWeapon.BulletType != TPSA_BulletType.Type.Melee)
            {
                // ShowScop is the one-shot request from CanAim. The scope only toggles while
                // Time.timeScale is exactly 1.
                if (ShowScop && PWController.CurrentSelectedWeapon.UseScope && Time.timeScale == 1)
                {
                    PWController.ActivateScope = !PWController.ActivateScope;
                }

                ShowScop = false;

                if (PWController.CurrentSelectedWeapon.BulletType == TPSA_BulletType.Type.Grenade)
                {
                    IsAimed = false;
                    IsHoldingGrenade = true;
                }
                else
                {
                    IsHoldingGrenade = false;
                    IsAimed = true;
                }
            }
            else
            {
                IsHoldingGrenade = false;
                IsAimed = false;
            }
        }
        else
        {
            IsCrouched = false;
            IsAimed = false;
            IsHoldingGrenade = false;
        }

        // Grenades count as melee, so with one selected, UseMelee is set and the attack branch
        // below handles the throw.
        if (PWController.CurrentSelectedWeapon != null && (PWController.CurrentSelectedWeapon.BulletType == TPSA_BulletType.Type.Melee || PWController.CurrentSelectedWeapon.BulletType == TPSA_BulletType.Type.Grenade))
        {
            UseMelee = true;
        }
        else
        {
            UseMelee = false;
        }

        // Crouching is only kept while aimed, so dropping aim also stands the character up.
        if (!IsAimed)
        {
            IsCrouched = false;
        }


            // IsFire is the one-shot request from Shoot. It is consumed when a shot fires and
            // stays pending while the cooldown has not yet passed.
            if (IsAimed && !IsInCover && !PWController.ReachMinimumDistance && IsFire && currentStateInfoTag(0) != RollHashTag && currentStateInfoTag(0) != CoverHashTag && currentStateInfoTag(2) != HealHashTag)
            {
                if (PWController.CurrentSelectedWeapon.BulletsLeft > 0)
                {
                    if (lastShootTime < Time.time)
                    {				
                            // Example: at Time.time 10.0 with a ShootTimeout of 0.2, the next shot
                            // is allowed once Time.time passes 10.2.
                            lastShootTime = Time.time + PWController.CurrentSelectedWeapon.ShootTimeout;
                            PWController.WhileShooting();
                            IsShooting = true;
						StartShoting =true;
							IsFire=false;
                    }
                }
                else
                {
                    IsShooting = false;
                    // With spare boxes, the weapon reloads. Otherwise WhileShooting is still
                    // called on an empty clip.
                    if (PWController.CurrentSelectedWeapon.BulletBoxCount > 0)
                    {
				Debug.Log("Reload");
				PWController.WhileReloading();
                    }
                    else
                    {
                        PWController.WhileShooting();
                    }
                    // An empty clip also consumes IsFire, so a Shoot() call reloads or clicks once.
                    IsFire = false;
                }
            }
            else
            {
                IsShooting = false;
                if (!IsAimed && PWController.CurrentSelectedWeapon != null && UseMelee && IsFire)
                {
                    if (PWController.CurrentSelectedWeapon.BulletType == TPSA_BulletType.Type.Grenade)
                    {
                        if (lastShootTime < Time.time && IsHoldingGrenade)
                        {
                           
                                // A throw starts only if layer 0 is not already in a
                                // Grenade-tagged state. The actual WhileShooting call is delayed
                                // 0.09 s by waitThrowGrenade.
                                if (currentStateInfoTag(0) != GrenadeHashTag)
                                {
                                    lastShootTime = Time.time + PWController.CurrentSelectedWeapon.ShootTimeout;

                                    IsAttacking = true;
                                    IsFire = false;
                                    StartCoroutine(waitThrowGrenade());
                                }
                        }
                        else
                        {
                            IsAttacking = false;
                        }
                    }
                    else
                    {
                        IsAttacking = true;
                        IsFire = false;
                    }
                }
                else
                {
                    IsAttacking = false;
                }
            }

        if (PAnimator.GetBool("UseMelee") != UseMelee)
            PAnimator.SetBool("UseMelee", UseMelee);

        // The animator's Shoot bool follows IsAttacking while a grenade is held, and IsShooting
        // otherwise.
        if (IsHoldingGrenade)
        {
            if (PAnimator.GetBool("Shoot") != IsAttacking)
                PAnimator.SetBool("Shoot", IsAttacking);
        }
        else
        {
            if (PAnimator.GetBool("Shoot") != IsShooting)
                PAnimator.SetBool("Shoot", IsShooting);
        }

        if (PAnimator.GetBool("Attack") != IsAttacking)
            PAnimator.SetBool("Attack", IsAttacking);

        if (PAnimator.GetBool("Heal") != IsHealing)
            PAnimator.SetBool("Heal", IsHealing);

        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            PWController.ZoomOff();
            PWController.SelectPrevWeapon();
        }

        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            PWController.ZoomOff();
            PWController.SelectNextWeapon();
        }

        // E runs both the pickup and the step-over check in the same frame. PickObject only acts
        // when a target object has been set.
        if (CanPickup && Input.GetKeyDown(KeyCode.E) && canInteract())
        {
            PickObject();
        }

        if (Input.GetKeyDown(KeyCode.E) && canInteract())
        {
            StepOver();
        }

        if (Input.GetKeyDown(KeyCode.X) && canInteract())
        {
            Cover();
        }

        // reachCoverLimit comes from the previous frame's LimitCoverMovement. At a cover edge, W
        // leaves cover and Space leaves with an evade. Away from an edge, only S leaves.
        if (IsInCover)
        {
            if (reachCoverLimit)
            {
                if (CurrentHorizontalSpeed != 0)
                {
                    if (Input.GetKeyDown(KeyCode.W))
                    {
                        Uncover(false);
                    }

                    else if (Input.GetKeyDown(KeyCode.Space))
                    {
                        Uncover(true);
                    }
                }
                else
                {
                    if (Input.GetKeyDown(KeyCode.W))
                    {
                        Uncover(false);
                    }
                    if (Input.GetKeyDown(KeyCode.Space))
                    {
                        Uncover(true);
                    }
                }
            }
            else if (Input.GetKeyDown(KeyCode.S))
            {
                Uncover(false);
            }
        }

        if (Input.GetKeyDown(KeyCode.G) && canInteract())
        {
            Heal();
        }

        if (Input.GetKeyDown(KeyCode.Space) && canInteract())
        {
            Roll();
        }

        // Turning in place needs turn input with both smoothed speeds inside ±0.1 and no attack,
        // or backing up with Left Shift held. Aiming always disables it.
        if (!IsAimed)
        {
            if (TurnRate != 0 && !IsAttacking && CurrentSpeed < 0.1f && CurrentSpeed > -0.1f && CurrentHorizontalSpeed < 0.1f && CurrentHorizontalSpeed > -0.1f)
            {
                CanTurn = true;
            }
            else
            {
                if (CurrentSpeed < 0 && Input.GetKey(KeyCode.LeftShift))
                {
                    CanTurn = true;
                }
                else
                {
                    CanTurn = false;
                }
            }
        }
        else
        {
            CanTurn = false;
        }
    }

    /// <summary>
    /// Shared by Cover and LimitCoverMovement, each of which overwrites it with its own raycast.
    /// </summary>
    RaycastHit coverHit;
    void Cover()
    {
        if (IsInCover)
            return;

        setPlayerPoints();
        // Cover is taken only if something lies within 0.5 units ahead at pMiddle height. The body
        // is then turned to face the surface's reversed normal.
        if (
            Physics.Raycast(pMiddle, PTransform.forward, out coverHit, 0.5f)
        ) {
            PTransform.forward = -coverHit.normal;
            // Self-rotation stays off until WaitUncover or WaitHit turns it back on.
            processCharRotation = false;
            PCamera.SetFreeRotation(true);
            IsInCover = true;
            PAnimator.SetBool("StartCover", true);
            PAnimator.SetBool("InCover", true);
            PAnimator.SetInteger("EvadeSide", 0);
        }
    }

    void Uncover(bool Evade)
    {
        if (!IsInCover)
            return;

        wasUncovering = true;
        IsInCover = false;

        // EvadeSide is 1 or -1 only when evading with horizontal input beyond ±0.1. A value of 0
        // means a plain exit.
        int evade = 0;
        if (Evade)
        {
            if (CurrentHorizontalSpeed > 0.1f)
            {
                evade = 1;
            }
            else if (CurrentHorizontalSpeed < -0.1f)
            {
                evade = -1;
            }
        }

        PAnimator.SetInteger("EvadeSide", evade);
        PAnimator.SetBool("InCover", false);
    }

    void WaitStartCover()
    {
        if (!IsInCover || IsDead) return;

        if (StartCoverHashTag == currentStateInfoTag(0))
        {
            // Damps VerticalSpeed toward 0 with a damp time of 5 while the StartCover-tagged state
            // plays, then clears the StartCover bool.
            PAnimator.SetFloat("VerticalSpeed", 0, 5, Time.deltaTime);

            if (PAnimator.GetBool("StartCover"))
                PAnimator.SetBool("StartCover", false);
        }
    }

    void WaitUncover()
    {
        if (IsInCover || !wasUncovering || IsDead) return;

        // Control is handed back once layer 0 is in a Cover-tagged state past 15% of its clip
        // after Uncover.
        if (CoverHashTag == currentStateInfoTag(0))
        {
            float an = currentAnimationTime(0);
            if (an > 0.15f)
            {
                wasUncovering = false;
                processCharRotation = true;
                PCamera.SetFreeRotation(false);
            }
        }
    }

    void LimitCoverMovement()
    {
        if (!IsInCover || wasUncovering) return;

        // Probes start 0.9 units to each side and 0.8 units up, and cast 1 unit forward. A probe
        // that misses means that side has run past the edge of the cover.
        Vector3 rayCoverMax = PTransform.position + PTransform.right * 0.9f;
        rayCoverMax.y += 0.8f;
        Vector3 rayCoverMin = PTransform.position + -PTransform.right * 0.9f;
        rayCoverMin.y += 0.8f;

        bool blockMovement = false;

        RaycastHit outside;

        if (!Physics.Raycast(rayCoverMax, PTransform.forward, out outside, 1.0f))
        {
            blockMovement = true;
            PAnimator.SetFloat("HorizontalSpeed", 0, 0.9f, Time.deltaTime);
            PAnimator.SetInteger("CoverSide", 1);

            // Moving back toward the cover (left when the right edge is open) releases the block.
            // The left-side check below runs second, so its result wins when both sides are open.
            if (CurrentHorizontalSpeed < -0.05f)
            {
                blockMovement = false;
            }
        }

        if (!Physics.Raycast(rayCoverMin, PTransform.forward, out outside, 1.0f))
        {
            blockMovement = true;
            PAnimator.SetFloat("HorizontalSpeed", 0, 0.9f, Time.deltaTime);
            PAnimator.SetInteger("CoverSide", -1);

            if (CurrentHorizontalSpeed > 0.05f)
            {
                blockMovement = false;
            }
        }

        setPlayerPoints();
        if (
            Physics.Raycast(pMiddle, PTransform.forward, out coverHit, 1.5f)
        )
        {
            // The distance is measured from the feet to a hit at pMiddle height, so it includes
            // that vertical offset. When it exceeds 2.778, the body creeps forward at 1.2 units
            // per second.
            float dist = Vector3.Distance(PTransform.position, coverHit.point);

            if (dist > 2.778f)
            {
                PTransform.Translate(new Vector3(0, 0, 1.2f) * Time.deltaTime);
            }
        }

        if (!blockMovement)
        {
            PAnimator.SetInteger("CoverSide", 0);
        }

        // Feeds the edge-specific exit keys in the next HandleInput.
        reachCoverLimit = blockMovement;
    }

    /// <summary>
    /// Delays the throw by 0.09 s, presumably to line it up with the throw animation.
    /// </summary>
    IEnumerator waitThrowGrenade()
    {
        yield return new WaitForSeconds(0.09f);
        ThrowGrenade();
    }


    void ThrowGrenade()
    {
        PWController.WhileShooting();
    }

    public Vector3 GetStartingVelocity()
    {
        return startingVelocity;
    }

    /// <summary>
    /// Each vertex is one fixed timestep of flight, so 180 vertices span 3.6 s when fixedDeltaTime
    /// is 0.02. Each segment is raycast. On a hit, that vertex is placed at the hit point and the
    /// line is cut to end there.
    /// </summary>
    void UpdatePredictionLine()
    {
        PredictionLine.SetVertexCount(180);
        Vector3 cameraPosition = PCamera.LookAt.position;
        for (int i = 0; i < 180; i++) {
            Vector3 nextPoint = GetTrajectoryPoint(PCamera.LookAt.position, startingVelocity, i, 1.0f, new Vector3(0, -9.8f, 0));
            Vector3 direction = nextPoint - cameraPosition;
            direction.Normalize();
            float distance = Vector3.Distance(nextPoint, cameraPosition);

            RaycastHit hit = new RaycastHit();
            if (Physics.Raycast(cameraPosition, direction, out hit, distance))
            {
                PredictionLine.SetPosition(i, hit.point);
                PredictionLine.SetVertexCount(i + 1);
				break;
            }
            // The next segment's raycast starts from this point, so every cast covers exactly one
            // step of the arc.
            cameraPosition = nextPoint;
            PredictionLine.SetPosition(i, nextPoint);
        }
    }

    /// <summary>
    /// Offsets the camera's aim target by 1.8 on every world axis, including the horizontal ones.
    /// </summary>
    Vector3 GetTargetPosition()
    {
        // get the location of the aim target
		Vector3 adjustedAimTarget = new Vector3 (PCamera.AimTarget.position.x + 1.8f, PCamera.AimTarget.position.y + 1.8f,
				PCamera.AimTarget.position.z + 1.8f);
        return adjustedAimTarget;
    }

    /**
     * calulates where the prediction line should draw
     * @timestep - value larger than 0 which represents how
     * far ahead in time to calulate. 0.0f is the spawn position
     * 1.0f is equal to 1 second in the future.
       @ startingposition - the position that the prediction line/graph is going to start at
     * @initialVelocity - equal to the camera.forward * force used to throw the grenade/force
     * @lob - modify the lob
     * @gravity - value to represent gravity. this is a vector
     * @return - trajectory point - predicted grenade distance
     */
    Vector3 GetTrajectoryPoint(Vector3 startingPosition, Vector3 initialVelocity, float timestep, float lob, Vector3 gravity)
    {
        // The (t²+t)/2 gravity term equals the sum of per-step gravity over t steps. It matches
        // stepping where gravity is added to velocity before each position step.
        float physicsDeltaTime = Time.fixedDeltaTime;
        Vector3 stepVelocity = initialVelocity * physicsDeltaTime;
        Vector3 stepGravity = gravity * physicsDeltaTime * physicsDeltaTime;

        return startingPosition + (timestep * stepVelocity) + ((((timestep * timestep) + timestep) * stepGravity) / 2); //kinematic equation for displacment
    }

    public static Vector3 GetTrajectoryVelocity(Vector3 startingPosition, Vector3 targetPosition, float lob, Vector3 gravity)
    {
        float physicsDeltaTime = Time.fixedDeltaTime;
        // With a fixedDeltaTime of 0.02, the multiplier is 50, so the default lob of 0.75 gives an
        // air time of 37.5 steps.
        float distanceMultiplier = Mathf.Ceil(1.0f / physicsDeltaTime);

        //calculate airTime
        float airTime = lob * distanceMultiplier;

        Vector3 stepGravity = physicsDeltaTime * physicsDeltaTime * gravity;

        //find the initial velocity of the grenade
        Vector3 velocity = ((startingPosition + ((airTime * airTime) + airTime) * stepGravity / 2) - targetPosition) * -1 / airTime;

        // The velocity is solved so that GetTrajectoryPoint at timestep = airTime returns exactly
        // targetPosition. The division converts it from units per step to units per second.
        velocity /= physicsDeltaTime;

        return velocity;
    }

    /// <summary>
    /// A roll with horizontal input beyond ±0.1 picks a side (-1 or 1) and drops aim and weapon
    /// holding. Otherwise RollSide is 0.
    /// </summary>
    void Roll()
    {
        if (isRolling || IsInCover)
            return;

        int rollSide = 0;
        isRolling = true;
        RollingStarted = isRolling;

        if (CurrentHorizontalSpeed != 0)
        {
            IsAimed = false;
            IsHoldingWeapon = false;

            if (CurrentHorizontalSpeed < -0.1f)
            {
                rollSide = -1;
            }
            else if (CurrentHorizontalSpeed > 0.1f)
            {
                rollSide = 1;
            }
        }

        // A roll always ends cover, even though Roll refuses to start while IsInCover is set.
        IsInCover = false;
        PAnimator.SetInteger("RollSide", rollSide);

        PAnimator.SetBool("Roll", isRolling);
    }

    void WaitRoll()
    {
        // The Roll bool is cleared once the Roll-tagged state begins. Until then, RollingStarted
        // stays true and keeps WeaponCheck from re-arming the weapon.
        if (isRolling && currentStateInfoTag(0) == RollHashTag)
        {
            isRolling = false;
            PAnimator.SetBool("Roll", isRolling);
            RollingStarted = false;
        }
        else if (isRolling)
        {
            RollingStarted = true;
        }
    }

    /// <summary>
    /// Only a successful obstacle check starts the move. CheckOrPassOverObstacle has already turned
    /// the body to face the obstacle and set jumpType and jumpHeight.
    /// </summary>
    void StepOver()
    {
        if (isPassingOver) return;

        bool passedOver = CheckOrPassOverObstacle();

        if (!passedOver) return;

        processCharRotation = false;
        PCamera.SetFreeRotation(true);
        isPassingOver = passedOver;

        PAnimator.SetBool(jumpType, passedOver);
    }

    /**
     * passedOver - determines if the check was a passover check or
     * just an advance check
     */
    bool CheckOrPassOverObstacle()
    {
        // A ray at pDown must hit an object with TPSA_JumpObject. A miss at pMiddle height allows
        // JumpOver or StepUp. A hit at pMiddle with a miss at pTop allows JumpWall.
        if (isPassingOver) return false;

        RaycastHit obs;
        // The head and top rays get their own hit, so obs keeps the obstacle's face to turn to.
        RaycastHit probe;
        float rayDist = 1;
        float hHeight = PTransform.lossyScale.y;
        float qHeight = hHeight / 2;

        // Down -> nivel do chão
        // Middle -> altura da cabeça
        // Top -> altura dps da cabeça e Top é valor de pulo

        /*
         * set the position of the player
         * for the player raycast for objects
         */
        setPlayerPoints();

        Vector3 rayOverTop = pTop;
        Vector3 rayOverDown = pDown;
        Vector3 rayOverMiddle = pMiddle;

        if (Physics.Raycast(rayOverDown, PTransform.forward, out obs, rayDist))
        {
            Debug.DrawLine(rayOverDown, obs.collider.gameObject.transform.position);
            Debug.Log(obs.collider.gameObject.name);
            if (obs.collider == null) return false;

            TPSA_JumpObject jumpObject = obs.transform.GetComponent<TPSA_JumpObject>();
            if (jumpObject == null) return false;

            string oType = System.Enum.GetName(typeof(TPSA_Jump.Type), jumpObject.JumpType);
            jumpObject = null;
            // diferente de nulo
            if (oType.Length > 1)
            {
                Transform objTransform = obs.transform;
                float objHightHalf = objTransform.lossyScale.y / 2;

                /*
                 * HERE SET IF THE PLAYER'S GONNA INITIATE THE JUMP ANIMATION TO GO OVER
                 * THE OBSTACLE OR SIMPLE STEP OVER IT
                 * depending on the value of jump height variable, between the objTransform or
                 * playerTransform y axis the player will or will not, play the jump animation
                 */
                jumpHeight = qHeight - objHightHalf; // popup value
                // Example: with a player Y scale of 1, an object Y scale of 1 and feet at y 0,
                // jumpHeight becomes 0. JumpOver then adds 0.8, and StepUp adds 0.2.
                jumpHeight = PTransform.position.y + jumpHeight;

                jumpType = oType;

                // Despite its name, this is true when something blocks the head-height ray. The
                // separate probe hit leaves obs on the low obstacle for the facing turn.
                bool canAdvance = Physics.Raycast(rayOverMiddle, PTransform.forward, out probe, rayDist);
                
                if (!canAdvance && jumpType == "JumpOver")
                {
                    jumpHeight += 0.8f;
                    PTransform.forward = -obs.normal;
                    return true;
                }
                else if (!canAdvance && jumpType == "StepUp")
                {
                    jumpHeight += 0.2f;
                    PTransform.forward = -obs.normal;
                    return true;
                }
                bool canOver = Physics.Raycast(rayOverTop, PTransform.forward, out probe, rayDist);
                if (!canOver && canAdvance && jumpType == "JumpWall")
                {
                    PTransform.forward = -obs.normal;
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Runs every frame that layer 0 is in a Jump-tagged state. It lifts the body, marks
    /// startedJump for FixedUpdate (StepUp waits until the clip has started), and clears the
    /// jump-type bool.
    /// </summary>
    void WaitStepOver()
    {
        if (currentStateInfoTag(0) == JumpHashTag)
        {
            ApplyJumpHeight();

            if (!startedJump)
            {
                if (jumpType == "StepUp")
                {
                    float an = currentAnimationTime(0);
                    if (an > 0.0f)
                    {
                        startedJump = true;
                    }
                }
                else
                {
                    startedJump = true;
                }
            }
            isPassingOver = true;
            PAnimator.SetBool(jumpType, false);
            StepOverEnd();
        }
    }

    void ApplyJumpHeight()
    {
        float an = currentAnimationTime(0);
        // Example: lifting from y 0 toward a jumpHeight of 1 gives 0.09, then about 0.17, only
        // during the first 10% of the clip.
        if (an > 0.0f && an<0.1f)
        {
            Vector3 jvec = new Vector3(PTransform.position.x, jumpHeight, PTransform.position.z);
            PTransform.position = Vector3.Lerp(PTransform.position, jvec, 0.09f);
        }
    }

    void StepOverEnd()
    {
        if (currentStateInfoTag(0) == JumpHashTag)
        {
            float an = currentAnimationTime(0);
            // The capsule shrinks to 0.15 during the first 30% so it clears the obstacle. After
            // 60%, the saved height, body rotation and camera control all return.
            if (an > 0.0f && an < 0.3f)
            {
                PCollider.height = 0.15f;
            }
            if (an > 0.6f)
            {
                if (isPassingOver)
                {
                    isPassingOver = false;
                }
                PCollider.height = oldColliderHeight;
                processCharRotation = true;
                PCamera.SetFreeRotation(false);
            }
        }
    }

    /// <summary>
    /// Ignored while a pickup animation is playing. A null argument leaves the previous target in
    /// place.
    /// </summary>
    public void SetPickObject(TPSA_PickObject obj)
    {
        if (isPickingObject) return;

        if (obj != null)
        {
            objectToPickup = obj;
        }
    }

    void PickObject()
    {
        if (!CanPickup) return;

        string animType = "Down";

        if (objectToPickup != null)
        {
            // The animator bool is "Pick" plus the enum name, for example "PickDown". With no
            // target set, nothing is triggered.
            animType = System.Enum.GetName(typeof(TPSA_PickPosition.Position), objectToPickup.PickPosition);

            if (!PAnimator.GetBool("Pick" + animType))
            {
                PAnimator.SetBool("Pick" + animType, true);
            }
        }
    }

    void WaitPickObject()
    {
        if (currentStateInfoTag(0) == PickObjectHashTag)
        {
            isPickingObject = true;
            // All three pick bools are cleared once the PickObject-tagged state is entered,
            // whichever one started it.
            PAnimator.SetBool("PickDown", false);
            PAnimator.SetBool("PickMiddle", false);
            PAnimator.SetBool("PickUp", false);
            PickUpEnd();
        }
        else if (isPickingObject)
        {
            isPickingObject = false;
        }
    }

    void PickUpEnd()
    {
        if (currentStateInfoTag(0) == PickObjectHashTag)
        {
            float an = currentAnimationTime(0);
            // Effects apply once the pickup clip passes 42%. They run once, because objectToPickup
            // is nulled afterwards.
            if (an > 0.42f)
            {
                // A weapon pickup first deactivates every weapon and then adds the new one. A
                // bullet box adds ammo. Any other object type is simply destroyed.
                if (objectToPickup != null && objectToPickup.type == TPSA_Object.Type.Weapon)
                {
                    PWController.DeactivateAllWeapons();
                    PWController.PickUpWeapon(objectToPickup.WeaponId);
                    Destroy(objectToPickup.gameObject);
                }
                else if (objectToPickup != null)
                {
                    if (objectToPickup.type == TPSA_Object.Type.BulletBox)
                    {
                        PWController.PickBulletBox(objectToPickup.Quantity, objectToPickup.BulletType);
                    }
                    Destroy(objectToPickup.gameObject);
                }
                CanPickup = false;
                objectToPickup = null;
            }
        }
    }

    void Heal()
    {
        // Healing is refused with no bandages, at exactly full health, or while a heal is already
        // pending.
        if (Bandages <= 0 || Health == MaxHealth)
            return;

        if (wasHealing) return;

        wasHealing = true;
        IsHealing = true;
    }

    void WaitHeal()
    {
        // IsHealing is cleared as soon as layer 2 enters the Heal-tagged state. The bandage is
        // consumed once past 53% of the clip, and wasHealing guards against applying it more than
        // once.
        if (currentStateInfoTag(2) == HealHashTag)
        {
            IsHealing = false;
            float an = currentAnimationTime(2);
            if (an > 0.53f)
            {
                if (wasHealing)
                {
                    UseBandage();
                }
                wasHealing = false;
            }
            else
            {
                wasHealing = true;
            }
        }
    }

    void UseBandage()
    {
        if (Bandages > 0)
        {
            Bandages--;
            // Restores half of MaxHealth, capped. Example: with MaxHealth 100, Health 30 becomes
            // 80, and Health 70 becomes 100.
            Health += MaxHealth / 2;

            if (Health > MaxHealth)
                Health = MaxHealth;
            // The slider takes Health divided by 100, so 80 health shows as 0.8.
            HealthBar.sliderValue = Health / 100;
        }
    }

    /// <summary>
    /// The Weapon integer drops to 0 while interaction is blocked or a roll plays, and returns to
    /// WeaponId otherwise. IsHoldingWeapon also needs a LeftHandIK target, because Update uses it
    /// to drive the arm solver.
    /// </summary>
    void WeaponCheck()
    {
        if (!canInteract() || currentStateInfoTag(0) == RollHashTag)
        {
            PAnimator.SetInteger("Weapon", 0);
        }
        else
        {
            if (PAnimator.GetInteger("Weapon") != WeaponId)
                PAnimator.SetInteger("Weapon", WeaponId);
        }

        if (WeaponId > 0 && currentStateInfoTag(1) != NoWeaponHashTag && !isPickingObject && !isPassingOver && !wasFalling && IsGrounded && !wasHealing && currentStateInfoTag(2) != HealHashTag && !RollingStarted && currentStateInfoTag(0) != RollHashTag)
        {
            if (PWController.CurrentSelectedWeapon != null && PWController.CurrentSelectedWeapon.LeftHandIK != null)
            {
                IsHoldingWeapon = true;
            }
            else
            {
                IsHoldingWeapon = false;
            }
        }
        else
        {
            IsHoldingWeapon = false;
        }

        if (PAnimator.GetBool("CantAim") != PWController.ReachMinimumDistance)
            PAnimator.SetBool("CantAim", PWController.ReachMinimumDistance);
    }

    /// <summary>
    /// Blocks new actions while dead, picking up, vaulting, falling, airborne or healing, including
    /// while layer 0 is in a PickObject state or layer 2 is in a Heal state.
    /// </summary>
    bool canInteract()
    {
        if (IsDead) return false;

        if (isPickingObject || isPassingOver || wasFalling || !IsGrounded || wasHealing || IsHealing)
            return false;

        if (currentStateInfoTag(0) == PickObjectHashTag || currentStateInfoTag(2) == HealHashTag)
            return false;

        return true;
    }

    /// <summary>
    /// Returns the tag hash of the current state on the given layer, for comparison with the hash
    /// fields above. Layer 0 carries the movement states, layer 1 is checked for NoWeapon, and
    /// layer 2 for Heal.
    /// </summary>
    int currentStateInfoTag(int layer)
    {
        return PAnimator.GetCurrentAnimatorStateInfo(layer).tagHash;
    }

    /// <summary>
    /// Normalized time is 0 at clip start and 1 at one full play, so thresholds such as 0.42 or
    /// 0.65 mean a fraction of the clip.
    /// </summary>
    float currentAnimationTime(int layer)
    {
        return PAnimator.GetCurrentAnimatorStateInfo(layer).normalizedTime;
    }

    /// <summary>
    /// Melee hits only count while an attack is requested, or while the Attack-tagged state plays
    /// outside a transition.
    /// </summary>
    public void HitEnemyWithMelee(GameObject gm, RaycastHit hit)
    {
        if (IsAttacking || (currentStateInfoTag(0) == AttackHashTag && !PAnimator.IsInTransition(0)))
        {
            PWController.MeleeAttack(gm, hit);
        }
    }
    public void ReceiveDamage(TPSA_Damage dmg)
    {
        if (IsDead) return;

        // Damage is ignored while a Hit-tagged state plays, which gives a short window without
        // further damage.
        if (currentStateInfoTag(0) == HitHashTag)
        {
            return;
        }

        if (Health > 0)
        {
            Health -= dmg.Damage;
     		if (PlayerPrefs.GetInt ("GameSound") == 1) {
			hurtAudio.Play ();
		}
            HealthBar.sliderValue = Health / 100;

            // Example: Health 20 taking 25 damage drops to -5, so Die runs right away.
            if (Health <= 0)
            {
                Die();
            }
        }
        else
        {
            Die();
        }
    }

    /// <summary>
    /// A hit reaction cancels grenade, aim, healing, uncovering, attack and cover, and restores
    /// body and camera rotation.
    /// </summary>
    void WaitHit()
    {
        if (currentStateInfoTag(0) == HitHashTag)
        {
            IsHoldingGrenade  = false;
            IsAimed = false;
            wasHealing = false;
            wasUncovering = false;
            IsAttacking = false;
            IsInCover = false;

            processCharRotation = true;
            PCamera.SetFreeRotation(false);

        //  --- baixo é o script da animacao ---

            PAnimator.SetBool("Grenade", false);
            PAnimator.SetBool("StartCover", false);
            PAnimator.SetBool("InCover", false);

            PAnimator.SetBool("GetHit", false);
        }
    }

    void Die()
    {
        if (!IsDead)
        {
            IsDead = true;

            // The ragdoll's pose is copied from the live character by matching transform names.
            // Each ragdoll bone takes the first same-named transform found.
            GameObject ragdoll = (GameObject)Instantiate(RagDoll, PTransform.position, PTransform.rotation);

            Transform[] ragdollChilds = ragdoll.GetComponentsInChildren<Transform>();
            Transform[] equalChilds = PTransform.GetComponentsInChildren<Transform>();

            for (int i = 0; i < ragdollChilds.Length; i++)
            {
                for (int c = 0; c < equalChilds.Length; c++)
                {
                    if (equalChilds[c].name.CompareTo(ragdollChilds[i].name) == 0)
                    {
                        ragdollChilds[i].position = equalChilds[c].position;
                        ragdollChilds[i].rotation = equalChilds[c].rotation;
                        break;
                    }
                }
            }
            // Deactivating the player stops all of its Update calls. The ragdoll stays in the
            // scene independently.
            transform.gameObject.SetActive(false);
        }
    }
	/// <summary>
	/// Public one-shot request. HandleInput toggles the scope from it on the next eligible frame
	/// and then clears it.
	/// </summary>
	public void CanAim (){
		ShowScop = true;	
	}
	/// <summary>
	/// Public fire request. HandleInput consumes it on a shot, a reload or a throw, and it stays
	/// pending while the weapon cooldown runs.
	/// </summary>
	public void Shoot(){		
			IsFire = true;	
	}
	/// <summary>
	/// Public crouch toggle request. HandleInput reads and clears it on the next frame.
	/// </summary>
	public void Sit(){		
			IsSit = true;	
	}
}
