/*
 * Turns keyboard and mouse input into first-person movement, looking, jumping, crouching, head
 * bobbing, zooming, interaction and footstep sounds. Each frame Update calls the enabled handlers
 * in a fixed order. They all write into the shared _moveDirection, and ApplyFinalMovement then
 * moves the CharacterController once. Crouching and zooming run as coroutines, guarded by
 * _duringCrouchAnimation and _zoomCoroutine so they don't overlap. When canMove is false, the
 * whole frame is skipped, gravity included.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BelviLin;
using Roots.Player;
using SoundPlayer;
using UnityEngine;

namespace BelviLin.FirstPersonController {
public class FirstPersonController: MonoBehaviour {
    #region === VAR ===
    [Header("Functional Options")]
    [SerializeField] private bool
        canSprint = true;

    [SerializeField] private bool
        canJump = true;

    [SerializeField] private bool
        canCrouch = true;

    [SerializeField] private bool
        useHeadbob = true;

    [SerializeField] private bool
        canZoom = true;

    [SerializeField] private bool
        canInteract = true;

    [SerializeField] private bool
        useFootsteps = true;

    /// <summary>
    /// When false, Update returns before any handler runs. ShopManager.CloseShop sets it back to
    /// true, and PlayerHealthManager sets it false on death.
    /// </summary>
    public bool
        canMove { get; set; } = true;

    [Header("Controls")]
    [SerializeField] private KeyCode
        sprintKey = KeyCode.LeftShift;

    [SerializeField] private KeyCode
        jumpKey = KeyCode.Space;

    [SerializeField] private KeyCode
        crouchKey = KeyCode.LeftControl;

    [SerializeField] private KeyCode
        zoomKey = KeyCode.Mouse1;

    [SerializeField] private KeyCode
        interactKey = KeyCode.E;

    [Header("Movement Parameters")]
    [SerializeField] private float
        walkSpeed = 3.0f;

    [SerializeField] private float
        sprintSpeed = 4.5f;

    [SerializeField] private float
        crouchSpeed = 2.0f;
    
    [Header("Look Parameters")]
    [SerializeField][Range(1,10)] private float
        lookSpeedX = 2.0f;

    [SerializeField][Range(1,10)] private float
        lookSpeedY = 2.0f;

    /// <summary>
    /// Pitch is clamped to [-upperLookLimit, lowerLookLimit]. Negative pitch looks up, so this
    /// value bounds looking upward.
    /// </summary>
    [SerializeField][Range(1,180)] private float
        upperLookLimit = 80f;

    [SerializeField][Range(1,180)] private float
        lowerLookLimit = 80f;

    [Header("Jumping Parameters")]
    [SerializeField] private float
        jumpForce = 8.0f;

    /// <summary>
    /// Subtracted from vertical speed each second, and only while the controller is airborne.
    /// </summary>
    [SerializeField] private float
        gravity = 30.0f;

    [Header("Crouch Parameters")]
    [SerializeField] private float
        crouchHeight = 0.5f;

    [SerializeField] private float
        standingHeight = 2f;

    [SerializeField] private float
        timeToCrouch = 0.25f;

    [SerializeField] private Vector3
        crouchingCenter = new Vector3(0, 0.5f, 0);

    [SerializeField] private Vector3
        standingCenter = new Vector3(0, 0, 0);

    [Header("Headbob Parameters")]
    [SerializeField] private float
        walkBobSpeed = 14f;

    [SerializeField] private float
        walkBobAmount = 0.05f;

    [SerializeField] private float
        sprintBobSpeed = 18f;

    [SerializeField] private float
        sprintBobAmount = 0.1f;

    [SerializeField] private float
        crouchBobSpeed = 8f;

    [SerializeField] private float
        crouchBobAmount = 0.025f;

    [Header("Zoom Parameters")]
    [SerializeField] private float
        timeToZoom = 0.3f;

    [SerializeField] private float
        zoomFov = 30f;

    [Header("Footstep Parameters")]
    [SerializeField] private float
        baseStepSpeed = 0.5f;

    /// <summary>
    /// The step interval is baseStepSpeed times this factor: 0.5 * 0.6 gives a footstep every 0.3 s
    /// while sprinting.
    /// </summary>
    [SerializeField] private float
        sprintStepMultiplier = 0.6f;

    /// <summary>
    /// Crouching stretches the interval: 0.5 * 1.5 gives a footstep every 0.75 s.
    /// </summary>
    [SerializeField] private float
        crouchStepMultiplier = 1.5f;

    /// <summary>
    /// The horizontal part is rebuilt every frame, but y is carried across frames as the vertical
    /// velocity set by jumping and gravity.
    /// </summary>
    private Vector3
        _moveDirection;

    private Vector2
        _currentInput;

    /// <summary>
    /// Accumulated camera pitch in degrees, kept separately so it can be clamped.
    /// </summary>
    private float
        _rotationX = 0;

    private bool
        _isCrouching;

    /// <summary>
    /// True while CrouchStand runs; it blocks a second crouch toggle until the first one finishes.
    /// </summary>
    private bool
        _duringCrouchAnimation;

    /// <summary>
    /// The camera's resting local height, captured in Awake; head bob oscillates around it.
    /// </summary>
    private float
        _defaultBobYPosition;

    private float
        _bobTimer;

    private float
        _defaultFov;

    /// <summary>
    /// Handle to the running ToggleZoom, so a new press or release can stop it before starting the
    /// opposite one.
    /// </summary>
    private Coroutine
        _zoomCoroutine;

    [Header("Interaction")]
    [SerializeField] private Vector3
        interactionRayPoint;

    [SerializeField] private float
        interactionDistance;

    [SerializeField] private LayerMask
        interactionLayer;

    /// <summary>
    /// The object currently under focus; remembered so it can receive OnLoseFocus when the ray
    /// moves off it.
    /// </summary>
    private Interactable
        _currentInteractable;

    /// <summary>
    /// Counts down while walking; a footstep plays when it reaches zero.
    /// </summary>
    private float
        _footstepTimer;

    #endregion

    private Camera _playerCamera;
    private CharacterController _characterController;
    private EntitySoundPlayer _soundPlayer;

    #region === Properties ===
    private bool isSprinting => canSprint && Input.GetKey(sprintKey);
    /// <summary>
    /// GetKeyDown is true only on the frame the key goes down, so holding the key does not repeat
    /// the jump.
    /// </summary>
    private bool shouldJump => Input.GetKeyDown(jumpKey) && _characterController.isGrounded;

    private bool shouldCrouch =>
        Input.GetKeyDown(crouchKey) && !_duringCrouchAnimation && _characterController.isGrounded;

    /// <summary>
    /// Crouching takes priority over sprinting, and walking uses the base interval unchanged.
    /// </summary>
    private float currentStepOffset =>
        _isCrouching ?
            baseStepSpeed * crouchStepMultiplier :
            !isSprinting ? baseStepSpeed : baseStepSpeed * sprintStepMultiplier;
    #endregion

    #region === UNITY ===
    /// <summary>
    /// Caches the components, which must exist on this object or its children. The camera's default
    /// height and FOV are read before headbob or zoom can change them.
    /// </summary>
    private void Awake() {
        _playerCamera = GetComponentInChildren<Camera>();
        _characterController = GetComponent<CharacterController>();
        _soundPlayer = GetComponentInChildren<EntitySoundPlayer>();

        _defaultBobYPosition = _playerCamera.transform.localPosition.y;
        _defaultFov = _playerCamera.fieldOfView;

        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }

    private void Update() {
        if (!canMove) return;

        HandleMovementInput();
        HandleMouseInput();

        // Jump runs after HandleMovementInput so that its vertical velocity is what
        // ApplyFinalMovement applies this frame.
        if (canJump) HandleJump();
        if (canCrouch) HandleCrouch();
        if (useHeadbob) HandleHeadbob();
        if (canZoom) HandleZoom();

        if (canInteract) {
            HandleInteractCheck();
            HandleInteractInput();
        }

        if (useFootsteps) HandleFootsteps();

        // Apply Movement after all actions performed
        ApplyFinalMovement();
    }
    #endregion

    #region === Handler ===
    private void HandleMovementInput() {
        // Crouching overrides sprinting, so crouching with the sprint key held still moves at 2.0.
        float speed = _isCrouching ? crouchSpeed : isSprinting ? sprintSpeed : walkSpeed;

        // The axes lie in [-1, 1]: full forward at walk speed gives y = 3. Diagonal input is not
        // normalized, so full forward plus full right at 3 gives about 4.24.
        _currentInput = new Vector2(speed * Input.GetAxis("Horizontal"), speed * Input.GetAxis("Vertical"));

        // Vertical velocity is saved and restored, because rebuilding the vector from forward and
        // right would otherwise erase a jump or fall in progress.
        float moveDirectionY = _moveDirection.y;
        _moveDirection = (transform.forward * _currentInput.y) + (transform.right * _currentInput.x);
        _moveDirection.y = moveDirectionY;
    }

    private void HandleMouseInput() {
        // Pitch goes only on the camera and yaw on the whole body, so the transform.forward used
        // for movement follows turning but not looking up or down.
        _rotationX -= Input.GetAxis("Mouse Y") * lookSpeedY;
        _rotationX = Mathf.Clamp(_rotationX, -upperLookLimit, lowerLookLimit);
        _playerCamera.transform.localRotation = Quaternion.Euler(_rotationX, 0, 0);
        transform.rotation *= Quaternion.Euler(0, Input.GetAxis("Mouse X") * lookSpeedX, 0);
    }

    private void HandleJump() {
        if (!shouldJump) return;
        // Replaces any existing vertical velocity instead of adding to it.
        _moveDirection.y = jumpForce;
    }

    private void HandleCrouch() {
        if (!shouldCrouch) return;
        StartCoroutine(CrouchStand());
    }

    /// <summary>
    /// When crouched, a box cast of 1.5 units upward checks for headroom before standing; if
    /// anything is hit, the coroutine ends without changing any state. Otherwise height and center
    /// are lerped from their current values to the target values over timeToCrouch.
    /// </summary>
    private IEnumerator CrouchStand() {
        if (_isCrouching && Physics.BoxCast(transform.position, Vector3.one * _characterController.radius, Vector3.up,
                Quaternion.identity, 1.5f)) yield
            break;

        _duringCrouchAnimation = true;

        float timer = 0;
        float targetHeight = _isCrouching ? standingHeight : crouchHeight;
        float currentHeight = _characterController.height;
        Vector3 targetCenter = _isCrouching ? standingCenter : crouchingCenter;
        Vector3 currentCenter = _characterController.center;

        // timer / timeToCrouch runs from 0 toward 1 but never reaches it inside the loop, so the
        // targets are set exactly after it.
        while (timer < timeToCrouch) {
            _characterController.height = Mathf.Lerp(currentHeight, targetHeight, timer / timeToCrouch);
            _characterController.center = Vector3.Lerp(currentCenter, targetCenter, timer / timeToCrouch);
            timer += Time.deltaTime;

            yield return null;
        }

        _characterController.height = targetHeight;
        _characterController.center = targetCenter;

        // The state flips only after the animation, so speed and bob keep the old stance during
        // the transition.
        _isCrouching = !_isCrouching;

        _duringCrouchAnimation = false;
    }

    /// <summary>
    /// Runs only when grounded and moving faster than about 0.316 (sqrMagnitude above 0.1). The
    /// camera's height follows a sine wave: at walk speed 14 one bob lasts 2π/14 ≈ 0.45 s and
    /// swings ±0.05.
    /// </summary>
    private void HandleHeadbob() {
        if (!_characterController.isGrounded) return;

        if (_characterController.velocity.sqrMagnitude <= 0.1f) return;

        float hbSpeed = _isCrouching ? crouchBobSpeed : isSprinting ? sprintBobSpeed : walkBobSpeed;
        float hbAmount = _isCrouching ? crouchBobAmount : isSprinting ? sprintBobAmount : walkBobAmount;
        _bobTimer += Time.deltaTime * hbSpeed;
        Transform cameraTransform = _playerCamera.transform;
        Vector3 cameraLocalPosition = cameraTransform.localPosition;

        cameraLocalPosition = new Vector3(
            cameraLocalPosition.x,
            _defaultBobYPosition + Mathf.Sin(_bobTimer) * hbAmount,
            cameraLocalPosition.z
        );

        cameraTransform.localPosition = cameraLocalPosition;
    }

    /// <summary>
    /// Zoom is hold-to-zoom: pressing the key starts a zoom toward zoomFov and releasing it goes
    /// back to the default FOV. Any running zoom is stopped first, so the two never fight over the
    /// FOV.
    /// </summary>
    private void HandleZoom() {
        if (Input.GetKeyDown(zoomKey)) {
            if (_zoomCoroutine != null) {
                StopCoroutine(_zoomCoroutine);
                _zoomCoroutine = null;
            }

            _zoomCoroutine = StartCoroutine(ToggleZoom(true));
            return;
        }

        if (Input.GetKeyUp(zoomKey)) {
            if (_zoomCoroutine != null) {
                StopCoroutine(_zoomCoroutine);
                _zoomCoroutine = null;
            }

            _zoomCoroutine = StartCoroutine(ToggleZoom(false));
        }
    }

    /// <summary>
    /// Starts from the current FOV, so an interrupted zoom continues smoothly from where it
    /// stopped. It always takes the full timeToZoom, whatever the distance left, and clears the
    /// handle when done.
    /// </summary>
    private IEnumerator ToggleZoom(bool isEnter) {
        float targetFov = isEnter ? zoomFov : _defaultFov;
        float startingFov = _playerCamera.fieldOfView;
        float timer = 0;

        while (timer < timeToZoom) {
            _playerCamera.fieldOfView = Mathf.Lerp(startingFov, targetFov, timer / timeToZoom);
            timer += Time.deltaTime;
            yield return null;
        }

        _playerCamera.fieldOfView = targetFov;
        _zoomCoroutine = null;
    }

    /// <summary>
    /// Casts a ray from the camera through interactionRayPoint, up to interactionDistance and
    /// without a layer mask. A collider with an Interactable gains focus and the previous one loses
    /// it. A miss, or a hit without the component, drops the focus.
    /// </summary>
    private void HandleInteractCheck() {
        if (Physics.Raycast(_playerCamera.ViewportPointToRay(interactionRayPoint), out RaycastHit hit,
                interactionDistance) && hit.collider.TryGetComponent(out Interactable hitInteractable)) {
            if (hitInteractable == _currentInteractable) return;

            if (_currentInteractable != null) _currentInteractable.OnLoseFocus();

            _currentInteractable = hitInteractable;
            _currentInteractable.OnFocus();
        }
        else if (_currentInteractable) {
            _currentInteractable!.OnLoseFocus();
            _currentInteractable = null;
        }
    }

    /// <summary>
    /// Fires only on the key press frame, with something focused, when a second ray limited to
    /// interactionLayer hits a collider. The interaction goes to the focused object.
    /// </summary>
    private void HandleInteractInput() {
        if (!Input.GetKeyDown(interactKey) || _currentInteractable == null ||
            !Physics.Raycast(_playerCamera.ViewportPointToRay(interactionRayPoint), out RaycastHit hit,
                interactionDistance, interactionLayer)) return;

        _currentInteractable!.OnInteract();
    }

    /// <summary>
    /// Counts down only while grounded and with input held. When the timer expires, a 3-unit ray
    /// down from the camera picks the sound by the surface tag, and untagged or unknown surfaces
    /// use grass. The timer is reset only on a hit, so with nothing below, the check repeats every
    /// frame.
    /// </summary>
    private void HandleFootsteps() {
        if (!_characterController.isGrounded || _currentInput == Vector2.zero) return;

        _footstepTimer -= Time.deltaTime;

        if (_footstepTimer <= 0) {
            if (Physics.Raycast(_playerCamera.transform.position, Vector3.down, out RaycastHit hit, 3)) {
                switch (hit.collider.tag) // calls sound depending of surface
                {
                    case "Footsteps/Grass":
                        _soundPlayer.PlaySound(SoundType.FootstepGrass);
                        break;
                    case "Footsteps/Wood":
                        _soundPlayer.PlaySound(SoundType.FootstepWood);
                        break;
                    case "Footsteps/Metal":
                        _soundPlayer.PlaySound(SoundType.FootstepMetal);
                        break;
                    default:
                        _soundPlayer.PlaySound(SoundType.FootstepGrass);
                        break;
                }

                _footstepTimer = currentStepOffset;
            }
        }
    }

    private void ApplyFinalMovement() {
        // Grounded frames keep their y unchanged, so a jump's upward velocity survives until the
        // controller leaves the ground. The stored velocity is scaled by deltaTime into this
        // frame's displacement.
        if (!_characterController.isGrounded) _moveDirection.y -= gravity * Time.deltaTime;

        _characterController.Move(_moveDirection * Time.deltaTime);
    }
    #endregion
}
}
