/*
 * Drives a camera that orbits, zooms and pans around a target transform, either from player input
 * or along scripted glides. Each Update reads static gesture flags from
 * OrbitalCamera_InputSelector and turns mouse, touch or keyboard input into per-frame rotation and
 * zoom velocities. It clamps those velocities to angle and distance limits, rotates the transform,
 * then places the camera at distance behind its rotation from the target. Panning moves the target
 * rather than the camera, and the next Update repositions the camera around it. The AnimateCamera
 * overloads chain coroutines into one interpolation loop that sets m_IsAnimating, which makes
 * Update skip all movement until the glide ends and SetNewCameraLocation resyncs the distances.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class OrbitalCamera : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to run Awake; any later instance destroys its whole GameObject, so
    /// only one orbital camera remains in a scene.
    /// </summary>
    public static OrbitalCamera Instance = null;

    public Camera m_Camera;
    public Transform m_Target;

    /// <summary>
    /// Snapshot of position and Euler rotation taken at the start of each movement frame, before
    /// any rotation or zoom; the flip protection restores the camera to these when a frame would
    /// turn it upside down.
    /// </summary>
    public Vector3 m_ExCameraPos = Vector3.zero;
    public Vector3 m_ExCameraRot = Vector3.zero;
    /// <summary>
    /// While targetDistance is below m_LowZoomArea, scroll-wheel zoom is divided by
    /// m_LowZoomSpeedDivisor, so close-up zoom is finer: with zoomSpeed 6 and divisor 5, a scroll
    /// step of 0.1 moves 0.12 instead of 0.6.
    /// </summary>
    public float m_LowZoomArea = 2.5f;
    public float m_LowZoomSpeedDivisor = 5;

    /// <summary>
    /// At the end of each movement frame the camera's world height is raised to at least this
    /// value, followed by a LookAt so the target stays centred.
    /// </summary>
    public float m_MinCameraHeight = 0.05f;
    public float m_MaxCameraXRotation = 90f;
    /// <summary>
    /// Holds targetDistance as it was before this frame's zoom step was added.
    /// </summary>
    public float ExTargetDistance;

    /// <summary>
    /// Normal uses xVelocity as yaw about world up; the two flipped modes roll the camera by plus
    /// or minus 90 degrees and swap which velocity drives yaw, see FlippedCamera.
    /// </summary>
    public enum CameraMode { Normal, FlippedRight, FlippedLeft }
    public bool keyboardControl = false;
    public bool kbUseZoomAxis = false;
    public CameraMode cameraMode = CameraMode.Normal;
    public float distance = 2f;
    public float maxDistance = 4f;
    public float minDistance = 0.3f;
    public bool mouseControl = true;
    public string mouseAxisX = "Mouse X";
    public string mouseAxisY = "Mouse Y";
    public string mouseAxisZoom = "Mouse ScrollWheel";
    public bool invertAxisX = false;
    public bool invertAxisY = false;
    public bool invertAxisZoom = false;
    public string kbPanAxisX = "Horizontal";
    public string kbPanAxisY = "Vertical";
    public KeyCode zoomInKey = KeyCode.KeypadPlus;
    public KeyCode zoomOutKey = KeyCode.KeypadMinus;
    public string kbZoomAxisName = string.Empty;
    /// <summary>
    /// initialAngleX is applied once in Start as a yaw about world up and initialAngleY as a pitch
    /// about the camera's own X axis, on top of the transform's existing rotation.
    /// </summary>
    public float initialAngleX = 42f;
    public float initialAngleY = 328f;
    public float xSpeed = 1f;
    public float ySpeed = 1f;
    public float zoomSpeed = 6f;
    /// <summary>
    /// Multiplied into the rotation velocities once per frame after they are applied, so 0.7 turns
    /// a velocity of 10 into 7, then 4.9; 1 keeps it forever and 0 stops it after one frame.
    /// </summary>
    public float dampeningX = 0.7f;
    public float dampeningY = 0.7f;
    public bool limitY = false;
    public float yMinLimit = -60f;
    public float yMaxLimit = 60f;
    /// <summary>
    /// Limits are checked against limit plus offset, so xMinLimit -60 with an offset of 30 lets the
    /// accumulated angle go down only to -30.
    /// </summary>
    public float yLimitOffset = 0f;
    public bool limitX = false;
    public float xMinLimit = -60f;
    public float xMaxLimit = 60f;
    public float xLimitOffset = 0f;

    /// <summary>
    /// TouchMoveCamera lets a short click call CameraPositionControler; FreeMoveCamera enables
    /// panning by holding both mouse buttons. The pan settings below are read by MoveCamera, where
    /// deltas are screen pixels scaled by sensitivity and frame time.
    /// </summary>
    public bool TouchMoveCamera = false;
    public bool FreeMoveCamera = false;
    public bool InvertMoveX = false;
    public bool InvertMoveZ = false;
    public bool LimitMoveX = false;
    public bool LimitMoveZ = false;
    public float SensibilityX = .5f;
    public float SensibilityZ = .5f;
    public float xMinMoveLimit = -5f;
    public float xMaxMoveLimit = 5f;
    public float zMinMoveLimit = -5f;
    public float zMaxMoveLimit = 5f;

    /// <summary>
    /// These button flags are read only while clickToRotate is true; with clickToRotate false, any
    /// active drag rotates whichever button is held.
    /// </summary>
    public bool rightClickToRotate = false;
    public bool clickToRotate = true;
    public bool leftClickToRotate = true;

    public bool autoRotateOn = false;
    /// <summary>
    /// Sign multipliers built from the invert and reverse flags in Start only, so changing
    /// invertAxisX or the other flags later has no effect on them.
    /// </summary>
    [HideInInspector]
    public int invertXValue = 1;
    [HideInInspector]
    public int invertYValue = 1;
    [HideInInspector]
    public int invertZoomValue = 1;
    [HideInInspector]
    public int autoRotateReverseValue = 1;
    public bool autoRotateReverse = false;
    public float autoRotateSpeed = 0.5f;
    /// <summary>
    /// Ramps toward autoRotateSpeed a little each frame instead of jumping to it, see the auto
    /// rotate step in Update.
    /// </summary>
    public float interpolatedAutoRotateSpeed = 0f;

    public bool SpinEnabled = false;
    public bool spinUseAxis = false;
    public KeyCode spinKey = KeyCode.LeftControl;
    public string spinAxis = string.Empty;
    public float maxSpinSpeed = 3f;
    /// <summary>
    /// Once the spin key or axis is used, spinning stays true until mouse or keyboard rotation
    /// input clears it; while it is true, xVelocity is pinned to spinSpeed and not dampened.
    /// </summary>
    private bool spinning = false;
    private float spinSpeed = 0f;

    public bool cameraCollision = false;
    public float collisionRadius = 0.25f;
    public float targetDistance = 10f;

    /// <summary>
    /// Per-frame rotation steps in degrees, built up from input and decayed by dampening;
    /// zoomVelocity is instead reset to zero at the end of every frame.
    /// </summary>
    private float xVelocity = 0f;
    private float yVelocity = 0f;
    private float zoomVelocity = 0f;

    /// <summary>
    /// Accumulated angles used only by the angle limits; they advance only inside the limitX and
    /// limitY branches of Update.
    /// </summary>
    private float x = 0f;
    private float y = 0f;

    private Vector3 position = Vector3.zero;

    /// <summary>
    /// Set to true on rotation, keyboard or spin input; nothing in this class sets it back to
    /// false.
    /// </summary>
    public static bool CameraMoved = false;
    private Ray ray;
    private RaycastHit hit;
    private Transform _transform;
    /// <summary>
    /// Finger spacing in pixels at the last pinch frame; 0 means no baseline, so the first
    /// two-finger frame only records it.
    /// </summary>
    private float pinchDist;

    public float AmountMoved { get; set; }
    public float AmountZoomed { get; set; }

    /// <summary>
    /// Fraction of the gap to targetDistance that distance closes each frame. It stays 0, so
    /// distance does not follow zoom, until OrbitalCamera_InputSelector reports a mode change and
    /// one of the two presets below is chosen.
    /// </summary>
    private float m_SmoothingZoom = 0;
    private float smoothingZoomMouse = 0.2f;
    private float smoothingZoomTouch = 0.8f;

    /// <summary>
    /// Not changed in this class, so the fixed-scale touch path in Update is taken only when
    /// Screen.dpi reports 0 or less.
    /// </summary>
    private bool isIphone = false;

    /// <summary>
    /// When false, Update does nothing but apply the camera mode roll; m_InputAllowed only skips
    /// reading input, while auto-rotate, limits, zoom smoothing and dampening keep running.
    /// </summary>
    [HideInInspector]
    public bool m_AllowedToMove = true;

    [HideInInspector]
    public bool m_InputAllowed = true;

    [Header("Animation")]
    public float m_DefaultAnimationDuration = 1.5f;
    public AnimationCurve m_AnimationCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);

    /// <summary>
    /// Duration for the next glide. A duration overload writes it and clears
    /// m_UseDefaultAnimationDuration; the glide coroutine consumes that flag and sets it back to
    /// true.
    /// </summary>
    [HideInInspector]
    public float m_AnimationDuration = 0;

    private bool m_IsAnimating = false;
    private bool m_UseDefaultAnimationDuration = true;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            DestroyImmediate(this.gameObject);
        }

        // The zoom keys are forced back to keypad plus and minus here, overriding any inspector
        // values.
        zoomInKey = KeyCode.KeypadPlus;
        zoomOutKey = KeyCode.KeypadMinus;

        m_AnimationDuration = m_DefaultAnimationDuration;
    }

    // Use this for initialization
    void Start()
    {
        targetDistance = distance;

        invertXValue = invertAxisX ? -1 : 1;
        invertYValue = invertAxisY ? -1 : 1;
        invertZoomValue = invertAxisZoom ? -1 : 1;
        autoRotateReverseValue = autoRotateReverse ? -1 : 1;

        _transform = transform;

        //Make the rigid body not change rotation
        if (GetComponent<Rigidbody>())
        {
            GetComponent<Rigidbody>().freezeRotation = true;
        }
        // The accumulated angles start at the initial angles, so the limits are measured from the
        // starting pose.
        x = initialAngleX;
        y = initialAngleY;
        _transform.Rotate(new Vector3(0, initialAngleX, 0), Space.World);
        _transform.Rotate(new Vector3(initialAngleY, 0, 0), Space.Self);

        //Calculate target position
        position = (_transform.rotation * new Vector3(0, 0, -distance)) + m_Target.position;

        // distance and targetDistance become the actual current separation, for example 3.2 when
        // the camera sits 3.2 units from the target, so the first Update does not zoom toward the
        // inspector value.
        distance = targetDistance = Vector3.Distance(transform.position, m_Target.transform.position);

        AmountMoved = 0f;
        AmountZoomed = 0f;

        Debug.Log("targetToCamera : " + (transform.position + (m_Target.position - transform.position)) + " / TargetPos : " + m_Target.position);
    }

    /// <summary>
    /// True only during the Update in which a drag begins, because Update clears it each frame
    /// before checking for a new drag.
    /// </summary>
    public bool InputStarted
    {
        get { return inputStarted; }
    }

    /// <summary>
    /// Latched from the start of a drag until all touches lift or the left mouse button is
    /// released; rotation input is read only while it is set.
    /// </summary>
    private bool inputActive = false;
    private bool inputStarted = false;

    // Update is called once per frame
    void Update()
    {
        // Runs even while animating or not allowed to move, so the camera's roll always matches
        // cameraMode.
        FlippedCamera(cameraMode);

        if (!m_AllowedToMove || m_IsAnimating)
            return;

        // The smoothing preset is chosen only on frames where the selector flags a mode change.
        if (OrbitalCamera_InputSelector.inputModeChanged)
        {
            if (OrbitalCamera_InputSelector.touchMode)
            {
                m_SmoothingZoom = smoothingZoomTouch;
            }
            else
            {
                m_SmoothingZoom = smoothingZoomMouse;
            }
        }

        m_ExCameraPos = _transform.position;
        m_ExCameraRot = _transform.rotation.eulerAngles;

        if (m_Target != null)
        {
            inputStarted = false;

            if (OrbitalCamera_InputSelector.touchMode)
            {
                // A new touch drag can begin only when none is active, a touch exists and the
                // first touch is not over a UI element; without a current EventSystem no touch
                // drag starts.
                if (!inputActive &&
                    Input.touchCount > 0 &&
                    UnityEngine.EventSystems.EventSystem.current != null &&
                    !UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(0))
                {
                    if (OrbitalCamera_InputSelector.isMoveTouch)
                    {
                        inputActive = true;
                        inputStarted = true;
                    }
                    else if (OrbitalCamera_InputSelector.isStationaryTouch)
                    {
                        // Cleared here so one stationary touch triggers a single move request.
                        OrbitalCamera_InputSelector.isStationaryTouch = false;

                        // Searched for on each request; if no CameraPositionControler exists,
                        // nothing happens.
                        CameraPositionControler cameraController = FindObjectOfType<CameraPositionControler>();
                        if (cameraController)
                        {
                            cameraController.GoToNewCameraEmplacement(m_Camera, m_Target);
                        }
                    }
                }

                if (Input.touchCount == 0)
                {
                    inputActive = false;
                }
            }
            else
            {
                if (!inputActive &&
                    UnityEngine.EventSystems.EventSystem.current != null &&
                    !UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
                {
                    if (OrbitalCamera_InputSelector.isLongClick)
                    {
                        inputStarted = true;
                        inputActive = true;
                    }
                    else if (OrbitalCamera_InputSelector.isShortClick)
                    {
                        // The short click is consumed whether or not TouchMoveCamera is set.
                        OrbitalCamera_InputSelector.isShortClick = false;

                        if (TouchMoveCamera)
                        {
                            CameraPositionControler cameraController = FindObjectOfType<CameraPositionControler>();
                            if (cameraController)
                            {
                                cameraController.GoToNewCameraEmplacement(m_Camera, m_Target);
                            }
                        }
                    }
                }

                // Only the left button ends a mouse drag.
                if (Input.GetMouseButtonUp(0))
                {
                    inputActive = false;
                }
            }

            //Auto rotate
            if (autoRotateOn)
            {
                // Frame-rate aware easing: at 0.02 s per frame the factor is 0.02 / 0.72, about
                // 0.028, so each frame closes roughly 2.8 percent of the gap to autoRotateSpeed,
                // and longer frames close more.
                float interpolable = Time.deltaTime / (0.7f + Time.deltaTime);
                interpolatedAutoRotateSpeed = Mathf.Lerp(interpolatedAutoRotateSpeed, autoRotateSpeed, interpolable);
                // In flipped modes yaw is driven by yVelocity, so auto-rotation feeds that;
                // FlippedLeft subtracts because its yaw axis points down.
                switch (cameraMode)
                {
                    case CameraMode.Normal:
                        xVelocity += interpolatedAutoRotateSpeed * autoRotateReverseValue * Time.deltaTime;
                        break;
                    case CameraMode.FlippedRight:
                        yVelocity += interpolatedAutoRotateSpeed * autoRotateReverseValue * Time.deltaTime;
                        break;
                    case CameraMode.FlippedLeft:
                        yVelocity -= interpolatedAutoRotateSpeed * autoRotateReverseValue * Time.deltaTime;
                        break;
                    default:
                        break;
                }
            }

            if (m_InputAllowed)
            {
                if (OrbitalCamera_InputSelector.touchMode)
                {
                    // This path uses a fixed 0.05 scale per pixel of touch movement, with no
                    // frame-time or screen-size correction.
                    if (isIphone || Screen.dpi <= 0)
                    {
                        if (inputActive && Input.touches.Length == 1)
                        {
                            Touch touch = Input.GetTouch(0);
                            xVelocity += touch.deltaPosition.x * xSpeed * invertXValue * 0.05f;
                            yVelocity -= touch.deltaPosition.y * ySpeed * invertYValue * 0.05f;
                        }
                    }
                    else
                    {
                        if (inputActive && Input.touches.Length == 1)
                        {
                            Touch touch = Input.GetTouch(0);
                            // Scales the touch movement by how much of its sampling interval this
                            // frame covers, for example 0.016 / 0.033, about 0.48. A
                            // touch.deltaTime of 0 gives infinity or NaN, which falls back to 1.
                            float frameFixer = Time.deltaTime / touch.deltaTime;
                            if (float.IsNaN(frameFixer) || float.IsInfinity(frameFixer))
                                frameFixer = 1;
                            float touchSensibility = 0.25f;
                            // Screen.width / Screen.dpi is the screen width in inches, computed in
                            // float, so 1080 px at 400 dpi multiplies the step by 2.7; the
                            // vertical step uses the height the same way.
                            xVelocity += touch.deltaPosition.x * xSpeed * touchSensibility * invertXValue * 0.01f * frameFixer * (Screen.width / Screen.dpi);
                            yVelocity -= touch.deltaPosition.y * ySpeed * touchSensibility * invertYValue * 0.01f * frameFixer * (Screen.height / Screen.dpi);
                        }
                    }
                }
                else
                {
                    //If there are mouse controls
                    if (mouseControl)
                    {
                        // With FreeMoveCamera set, holding both mouse buttons pans instead of
                        // rotating; the first such frame only records the mouse position, so the
                        // pan starts from a zero delta.
                        if (FreeMoveCamera && Input.GetMouseButton(0) && Input.GetMouseButton(1))
                        {
                            if (!freeMovementMode)
                            {
                                previousMousePosition = Input.mousePosition;
                                freeMovementMode = true;
                            }

                            // Cache the delta from the previous mouse position
                            Vector2 delta = (Vector2)Input.mousePosition - previousMousePosition;

                            MoveCamera(delta);
                            previousMousePosition = Input.mousePosition;
                        }
                        else
                        {
                            // Leaving free movement clears the flag, so the next pan records a
                            // fresh start position.
                            freeMovementMode = false;

                            if (inputActive)
                            {
                                //If there is a click and drag require and it is being shown
                                if (!clickToRotate || (leftClickToRotate && Input.GetMouseButton(0)) || (rightClickToRotate && Input.GetMouseButton(1)))
                                {
                                    //Add velocity according to mouse movement
                                    xVelocity += Input.GetAxis(mouseAxisX) * xSpeed * invertXValue;
                                    yVelocity -= Input.GetAxis(mouseAxisY) * ySpeed * invertYValue;
                                    CameraMoved = true;
                                    spinning = false;//Pause spinning if there is mouse input
                                }
                            }

                            if (targetDistance < m_LowZoomArea)
                            {
                                //Add to zoom velocity according to mouse input (axis Z for scrollwheel)
                                zoomVelocity -= Input.GetAxis(mouseAxisZoom) * zoomSpeed / m_LowZoomSpeedDivisor * invertZoomValue;
                            }
                            else
                            {
                                //Add to zoom velocity according to mouse input (axis Z for scrollwheel)
                                zoomVelocity -= Input.GetAxis(mouseAxisZoom) * zoomSpeed * invertZoomValue;
                            }
                        }
                    }

                    //If there are keyboard controls
                    if (keyboardControl)
                    {
                        //If there is input
                        if (Input.GetAxis(kbPanAxisX) != 0 || Input.GetAxis(kbPanAxisY) != 0)
                        {
                            //Add to velocity according to keyboard input
                            xVelocity -= Input.GetAxisRaw(kbPanAxisX) * (xSpeed / 2f) * invertXValue;// raw only returns -1,0,1 and is not smoothed.
                            yVelocity += Input.GetAxisRaw(kbPanAxisY) * (ySpeed / 2f) * invertYValue;
                            CameraMoved = true;
                            spinning = false;//Pause spinning if there is keyboard input
                        }
                        //If we want to use a keyboard axis for zoom
                        if (kbUseZoomAxis)
                        {
                            //Add to zoom velocity according to keyboard input for zoom
                            zoomVelocity += Input.GetAxis(kbZoomAxisName) * (zoomSpeed / 10f) * invertZoomValue;
                        }

                        //If a key is pressed for zooming in
                        if (Input.GetKey(zoomInKey))
                        {
                            // Each held frame of a zoom key adds a fixed step of zoomSpeed / 10,
                            // 0.6 with the default 6; zooming in lowers targetDistance.
                            zoomVelocity -= (zoomSpeed / 10f) * invertZoomValue;
                        }

                        //If a key is pressed for zooming out
                        if (Input.GetKey(zoomOutKey))
                        {
                            zoomVelocity += (zoomSpeed / 10f) * invertZoomValue;
                        }
                    }
                }

                //Spinning
                if (SpinEnabled)
                {
                    // Spin is available only with click-to-rotate mouse control or with keyboard
                    // control.
                    if ((mouseControl && clickToRotate) || keyboardControl)
                    {
                        if ((spinUseAxis && Input.GetAxis(spinAxis) != 0) || (!spinUseAxis && Input.GetKey(spinKey)))
                        {
                            spinning = true;
                            // The spin speed takes the current horizontal velocity, capped both ways
                            // by maxSpinSpeed.
                            spinSpeed = Mathf.Clamp(xVelocity, -maxSpinSpeed, maxSpinSpeed);
                            CameraMoved = true;
                        }
                        // While spinning, xVelocity is overwritten with the captured speed every
                        // frame and the dampening step further down is skipped, so the orbit keeps
                        // turning at that speed.
                        if (spinning)
                        {
                            xVelocity = spinSpeed;
                            CameraMoved = true;
                        }
                    }
                }
            }

            //Limiting angles
            if (limitX)
            {
                // In flipped modes the roll swaps the screen axes, so the X limits apply to the y
                // angle and yVelocity.
                switch (cameraMode)
                {
                    case CameraMode.Normal:
                        // The clamped step is added to the accumulated angle and is also the
                        // rotation applied this frame, so it does not cross the limit. Example:
                        // x=55, xVelocity=10, xMaxLimit=60, offset 0 gives a step of 5, so x
                        // becomes 60.
                        x += xVelocity = LimitRotation(x,
                                                       xVelocity,
                                                       xMinLimit,
                                                       xMaxLimit,
                                                       xLimitOffset);
                        break;
                    case CameraMode.FlippedRight:
                        y += yVelocity = LimitRotation(y,
                                                       yVelocity,
                                                       xMinLimit,
                                                       xMaxLimit,
                                                       xLimitOffset);
                        break;
                    case CameraMode.FlippedLeft:
                        // The velocity is negated before limiting and negated back afterwards, so
                        // y accumulates the negated value: yVelocity 4 with y 58 gives y 54, and
                        // yVelocity stays 4.
                        float reversedVel = -yVelocity;
                        y += reversedVel = LimitRotation(y,
                                                         reversedVel,
                                                         xMinLimit,
                                                         xMaxLimit,
                                                         xLimitOffset);
                        yVelocity = -reversedVel;
                        break;
                    default:
                        break;
                }
            }
            if (limitY)
            {
                switch (cameraMode)
                {
                    case CameraMode.Normal:
                        y += yVelocity = LimitRotation(y,
                                                       yVelocity,
                                                       yMinLimit,
                                                       yMaxLimit,
                                                       yLimitOffset);
                        break;
                    case CameraMode.FlippedRight:
                        // Same negation as the FlippedLeft X case: x accumulates the opposite of
                        // the step that is applied, and xVelocity keeps its sign.
                        float reversedVel = -xVelocity;
                        x += reversedVel = LimitRotation(x,
                                                         reversedVel,
                                                         yMinLimit,
                                                         yMaxLimit,
                                                         yLimitOffset);
                        xVelocity = -reversedVel;
                        break;
                    case CameraMode.FlippedLeft:
                        x += xVelocity = LimitRotation(x,
                                                       xVelocity,
                                                       yMinLimit,
                                                       yMaxLimit,
                                                       yLimitOffset);
                        break;
                    default:
                        break;
                }
            }

            // The axes and spaces come from FlippedCamera; in Normal, xVelocity yaws about world
            // up and yVelocity pitches about the camera's own right axis.
            _transform.Rotate(xAxis * xVelocity, spaceX);
            _transform.Rotate(yAxis * yVelocity, spaceY);

            float zoomValue = 0f;

            // ---------------------------START --- Detect pinch ---------------------------------
            if (OrbitalCamera_InputSelector.touchMode)
            {
                if (Input.touchCount == 2)
                {
                    // IsMoving returns true when the two touches are not pinching, after it has
                    // already panned the target; only a detected pinch reaches the zoom code
                    // below.
                    bool isMoving = IsMoving();
                    if (!isMoving)
                    {
                        if (pinchDist == 0)
                        {
                            pinchDist = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
                        }
                        else
                        {
                            float touchSensibility = 0.66f;
                            // Fingers closing from 400 px to 300 px give 100 * 0.0015 * 6 * 0.66 =
                            // 0.594 with default settings, so pinching in increases
                            // targetDistance; the new spacing becomes the next baseline.
                            zoomValue = (pinchDist - Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position)) * 0.0015f * zoomSpeed * invertZoomValue * touchSensibility;

                            targetDistance += zoomValue;
                            pinchDist = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
                        }

                        if (targetDistance < minDistance)
                        {
                            targetDistance = minDistance;
                        }
                        else if (targetDistance > maxDistance)
                        {
                            targetDistance = maxDistance;
                        }
                    }
                }
                else
                {
                    // Any touch count other than two drops the baseline, so the next pinch starts
                    // fresh.
                    pinchDist = 0f;
                }
            }
            // ---------------------------END --- Detect pinch ---------------------------------

            //Adjusting distance with pinch/scroll zoom
            if ((targetDistance + zoomVelocity) < minDistance)
            {
                // The step is shrunk to land exactly on the bound: targetDistance 3.9, step 0.5
                // and maxDistance 4 give a step of 0.1. zoomValue is zeroed too, so a clamped
                // frame adds nothing to the orthographic size or to AmountZoomed in touch mode.
                zoomVelocity = (minDistance - targetDistance);

                zoomValue = 0;
            }
            else if ((targetDistance + zoomVelocity) > maxDistance)
            {
                zoomVelocity = (maxDistance - targetDistance);

                zoomValue = 0;
            }

            ExTargetDistance = targetDistance;
            targetDistance += zoomVelocity;
            // distance eases toward targetDistance; with smoothing 0.2, moving from 2 toward 3
            // gives 2.2 this frame, then 2.36.
            distance = Mathf.Lerp(distance, targetDistance, m_SmoothingZoom);

            if (cameraCollision)
            {
                //Collision detection and adjustment of distance
                ray = new Ray(m_Target.position, (_transform.position - m_Target.position).normalized);
                // Cast from the target toward the camera's position before this frame's move, out
                // to the smoothed distance; a hit pulls distance in to the hit point, and later
                // frames ease it back out toward targetDistance.
                if (Physics.SphereCast(ray.origin, collisionRadius, ray.direction, out hit, distance))
                {
                    distance = hit.distance;
                }
            }
            //Calculate target position based on distance and target location
            position = (_transform.rotation * new Vector3(0, 0, -distance)) + m_Target.position;

            //Changing position of camera according to distance from target along the minus z axis of finalPosition
            _transform.position = position;

            // The orthographic size follows the zoom step one to one; the pinch step is then added
            // only if the result stays strictly between 2 and 25, while the zoom step has no such
            // bound.
            m_Camera.orthographicSize = m_Camera.orthographicSize + zoomVelocity;

            float sizeToTest = m_Camera.orthographicSize + zoomValue;

            if (sizeToTest > 2 && sizeToTest < 25)
            {
                m_Camera.orthographicSize = m_Camera.orthographicSize + zoomValue;
            }

            //Dampen spinning back down to normal speed (not below) after being released
            if (!SpinEnabled || !spinning)
            {
                xVelocity *= dampeningX;
            }
            //Dampen vertical rotation after being released
            yVelocity *= dampeningY;

            if (_transform.position.y <= m_MinCameraHeight)
            {
                _transform.position = new Vector3(_transform.position.x, m_MinCameraHeight, _transform.position.z);
                _transform.LookAt(m_Target);
            }

            // FLIP PROTECTION
            if (Vector3.Dot(Vector3.up, _transform.up) < 0)
            {
                // When the camera's up vector points below the horizontal, the pose saved at the
                // start of the frame is restored, discarding this frame's movement of the
                // transform; distance and targetDistance keep their new values.
                _transform.position = m_ExCameraPos;
                _transform.rotation = Quaternion.Euler(m_ExCameraRot);
                _transform.LookAt(m_Target, _transform.up);
            }

            // Running totals of absolute rotation steps and zoom. In touch mode zoom is measured
            // by the pinch step, and with the mouse by the zoom velocity; the totals reset only in
            // Start or through the public setters.
            AmountMoved += Mathf.Abs(xVelocity) + Mathf.Abs(yVelocity);
            if (OrbitalCamera_InputSelector.touchMode)
            {
                AmountZoomed += Mathf.Abs(zoomValue);
            }
            else
            {
                AmountZoomed += Mathf.Abs(zoomVelocity);
            }

            // Zoom is a per-frame impulse: unlike rotation, it is neither carried over nor
            // dampened.
            zoomVelocity = 0;
        }
    }

    /// <summary>
    /// Rotation axes and spaces for xVelocity and yVelocity, rewritten by FlippedCamera at the
    /// start of every Update.
    /// </summary>
    Vector3 xAxis = new Vector3(0f, 1f, 0f);
    Vector3 yAxis = new Vector3(1f, 0f, 0f);

    Space spaceX = Space.World;
    Space spaceY = Space.Self;

    /// <summary>
    /// Sets the rotation axes and rolls m_Camera's local rotation by 0, 90 or -90 degrees. In
    /// FlippedRight, xVelocity pitches about local -X and yVelocity yaws about world up, and
    /// FlippedLeft flips both signs.
    /// </summary>
    private void FlippedCamera(CameraMode cameraMode)
    {
        switch (cameraMode)
        {
            case CameraMode.Normal:
                xAxis = new Vector3(0f, 1f, 0f);
                yAxis = new Vector3(1f, 0f, 0f);
                m_Camera.transform.localRotation = Quaternion.identity;

                spaceX = Space.World;
                spaceY = Space.Self;
                break;
            case CameraMode.FlippedRight:
                xAxis = new Vector3(-1f, 0f, 0f);
                yAxis = new Vector3(0f, 1f, 0f);
                m_Camera.transform.localRotation = Quaternion.Euler(0, 0, 90);
                spaceX = Space.Self;
                spaceY = Space.World;
                break;
            case CameraMode.FlippedLeft:
                xAxis = new Vector3(1f, 0f, 0f);
                yAxis = new Vector3(0f, -1f, 0f);
                m_Camera.transform.localRotation = Quaternion.Euler(0, 0, -90);
                spaceX = Space.Self;
                spaceY = Space.World;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Returns the step clamped so that v plus the step stays within minLimit + limitOffset and
    /// maxLimit + limitOffset: v 10, velocity -80, min -60 and offset 0 return -70. If v is already
    /// outside the range, the returned step moves it straight to the nearest bound.
    /// </summary>
    private float LimitRotation(float v, float velocity, float minLimit, float maxLimit, float limitOffset)
    {
        if (v + velocity < minLimit + limitOffset)
        {
            Debug.Log("<color=blue>MIN</color> ----------------- " + "(v[" + v + "] + velocity[" + velocity + "] < minLimit[" + minLimit + "] + limitOffset[" + limitOffset + "]");
            velocity = minLimit + limitOffset - v;
        }
        else if (v + velocity > maxLimit + limitOffset)
        {
            Debug.Log("<color=red>MAX</color> ----------------- " + "(v[" + v + "] + velocity[" + velocity + "] > maxLimit[" + maxLimit + "] + limitOffset[" + limitOffset + "]");
            velocity = maxLimit + limitOffset - v;
        }
        else
        {
            Debug.Log("<color=green>BETWEEN MIN AND MAX</color> ----------------- ");
        }
        return velocity;
    }

    #region COROUTINE

    /// <summary>
    /// Each public overload starts a coroutine chain that ends in the (Vector3, Vector3,
    /// Quaternion, float) coroutine; calling again while a glide runs starts a second loop
    /// alongside the first.
    /// </summary>
    public void AnimateCamera(CameraLocation newCameraLocation, float animationDuration)
    {
        StartCoroutine(AnimateCameraCoroutine(newCameraLocation, animationDuration));
    }

    public void AnimateCamera(CameraLocation newCameraLocation)
    {
        StartCoroutine(AnimateCameraCoroutine(newCameraLocation));
    }

    public void AnimateCamera(Vector3 newTargetPosition, Quaternion newRotation, float distanceTargetToCamera)
    {
        StartCoroutine(AnimateCameraCoroutine(newTargetPosition, newRotation, distanceTargetToCamera));
    }

    public void AnimateCamera(Vector3 newTargetPosition, Quaternion newRotation, float distanceTargetToCamera, float animationDuration)
    {
        StartCoroutine(AnimateCameraCoroutine(newTargetPosition, newRotation, distanceTargetToCamera, animationDuration));
    }

    public void AnimateCamera(Vector3 newTargetPosition, float distanceTargetToCamera)
    {
        StartCoroutine(AnimateCameraCoroutine(newTargetPosition, distanceTargetToCamera));
    }

    /// <summary>
    /// The custom duration is set before the inner coroutine starts; StartCoroutine runs the inner
    /// chain up to its first yield at once, so the glide reads this duration immediately.
    /// </summary>
    private IEnumerator AnimateCameraCoroutine(CameraLocation newCameraLocation, float animationDuration)
    {
        m_UseDefaultAnimationDuration = false;

        m_AnimationDuration = animationDuration;
        yield return StartCoroutine(AnimateCameraCoroutine(newCameraLocation));
    }

    /// <summary>
    /// Takes the end target position, camera position and rotation from the CameraLocation and its
    /// target location, and uses the distance between them as the glide's end distance.
    /// </summary>
    private IEnumerator AnimateCameraCoroutine(CameraLocation newCameraLocation)
    {
        Vector3 endTargetPos = newCameraLocation.m_CameraTargetLocation.transform.position;
        Vector3 endCameraPos = newCameraLocation.transform.position;
        Quaternion endCameraRot = newCameraLocation.transform.rotation;
        float distanceTargetToCamera = Vector3.Distance(endCameraPos, endTargetPos);

        StartCoroutine(AnimateCameraCoroutine(endTargetPos, endCameraPos, endCameraRot, distanceTargetToCamera));

        yield return null;
    }

    private IEnumerator AnimateCameraCoroutine(Vector3 newTargetPosition, Quaternion newRotation, float distanceTargetToCamera, float animationDuration)
    {
        m_UseDefaultAnimationDuration = false;
        m_AnimationDuration = animationDuration;
        StartCoroutine(AnimateCameraCoroutine(newTargetPosition, newRotation, distanceTargetToCamera));

        yield return null;
    }

    private IEnumerator AnimateCameraCoroutine(Vector3 newTargetPosition, Vector3 newCameraPosition, Quaternion newRotation, float distanceTargetToCamera)
    {
        // Blocks Update's movement for the whole glide.
        m_IsAnimating = true;

        // Use the custom animation duration, otherwise take the global animation duration
        if (m_UseDefaultAnimationDuration)
        {
            m_AnimationDuration = m_DefaultAnimationDuration;
        }
        else
        {
            m_UseDefaultAnimationDuration = true;
        }

        Vector3 startTargetPos = m_Target.transform.position;
        Quaternion startTargetRot = m_Target.transform.rotation;
        Vector3 endTargetPos = newTargetPosition;
        // The target's start and end rotation are the same, so its rotation is held during the
        // glide.
        Quaternion endTargetRot = m_Target.transform.rotation;

        Vector3 startCameraPos = transform.position;
        Quaternion startCameraRot = transform.rotation;
        Vector3 endCameraPos = newCameraPosition;
        // The end rotation keeps the camera's current local pitch and roll and takes only the yaw
        // from newRotation.
        Quaternion endCameraRot = Quaternion.Euler(transform.localEulerAngles.x, newRotation.eulerAngles.y, transform.localEulerAngles.z);

        float startCamToTargetDist = Vector3.Distance(startCameraPos, startTargetPos);
        float endCamToTargetDist = distanceTargetToCamera;

        // The duration is this glide's, the curve comes from GameManager.instance.
        float animationDuration = m_AnimationDuration;
        AnimationCurve animationCurve = GameManager.instance.m_Curve;
        float timer = 0;
        float p = 0;

        float startCameraSize = m_Camera.orthographicSize;

        // Each frame, the camera is rebuilt as the interpolated target position plus the
        // interpolated rotation's backward vector times the interpolated distance; halfway through
        // a glide from 2 to 4 with linear t, it sits 3 units back.
        while (p < 1)
        {
            timer += Time.deltaTime;

            // With a positive frame time, a duration of 0 gives p of 1 on the first frame and ends
            // the glide at once.
            p = Mathf.Clamp01(timer / animationDuration);

            float t = animationCurve.Evaluate(p);

            m_Target.transform.position = Vector3.Lerp(startTargetPos, endTargetPos, t);
            m_Target.transform.rotation = Quaternion.Lerp(startTargetRot, endTargetRot, t);

            Quaternion angleInterpolated = Quaternion.Lerp(startCameraRot, endCameraRot, t);
            float distInterpolated = Mathf.Lerp(startCamToTargetDist, endCamToTargetDist, t);

            Vector3 camPosInterpolated = m_Target.transform.position + (angleInterpolated * (Vector3.back * distInterpolated));

            transform.position = camPosInterpolated;
            transform.LookAt(m_Target, Vector3.up);
            // The orthographic size blends from its start value toward distanceTargetToCamera
            // itself.
            m_Camera.orthographicSize = Mathf.Lerp(startCameraSize, distanceTargetToCamera, t);

            yield return null;
        }

        m_IsAnimating = false;

        // Commits the final pose with the computed end rotation, replacing the LookAt result, and
        // resyncs distance and targetDistance so Update resumes from the new pose.
        SetNewCameraLocation(newTargetPosition, transform.position, endCameraRot);
    }

    private IEnumerator AnimateCameraCoroutine(Vector3 newTargetPosition, Quaternion newRotation, float distanceTargetToCamera)
    {
        // Builds the camera position argument from newRotation's forward direction scaled by the
        // distance.
        Vector3 dir = newRotation * Vector3.forward;
        Vector3 posCam = dir * distanceTargetToCamera;

        StartCoroutine(AnimateCameraCoroutine(newTargetPosition, posCam, newRotation, distanceTargetToCamera));

        yield return null;
    }

    private IEnumerator AnimateCameraCoroutine(Vector3 newTargetPosition, float distanceTargetToCamera)
    {
        // Keeps only the camera's current local yaw, so the glide keeps the viewing direction
        // around the vertical while it moves the target.
        Quaternion rot = Quaternion.Euler(0, transform.localEulerAngles.y, 0);
        StartCoroutine(AnimateCameraCoroutine(newTargetPosition, rot, distanceTargetToCamera));

        yield return null;
    }

    #endregion

    /// <summary>
    /// Jumps without animation: copies the camera pose, the target pose and the distance limits
    /// from the CameraLocation, then resyncs distance and targetDistance; without that resync,
    /// Update would pull the camera back toward the previous distance.
    /// </summary>
    public void SetNewCameraLocation(CameraLocation newCameraLocation)
    {
        transform.position = newCameraLocation.transform.position;
        transform.rotation = newCameraLocation.transform.rotation;
        m_Target.position = newCameraLocation.m_CameraTargetLocation.transform.position;
        m_Target.rotation = newCameraLocation.m_CameraTargetLocation.transform.rotation;
        minDistance = newCameraLocation.m_MinDistance;
        maxDistance = newCameraLocation.m_MaxDistance;

        // Recalculate values for camera movement
        distance = targetDistance = Vector3.Distance(transform.position, m_Target.transform.position);
    }

    /// <summary>
    /// Unlike the CameraLocation overload, this leaves the target's rotation and the distance
    /// limits unchanged.
    /// </summary>
    public void SetNewCameraLocation(Vector3 newTargetPosition, Vector3 newPosition, Quaternion newRotation)
    {
        transform.position = newPosition;
        transform.rotation = newRotation;
        m_Target.position = newTargetPosition;

        // Recalculate values for camera movement
        distance = targetDistance = Vector3.Distance(transform.position, m_Target.transform.position);
        Debug.Log(" targetDistance : " + targetDistance);
    }

    /// <summary>
    /// Returns true when the two touches are not pinching, after panning the target by their
    /// average movement; returns false for a pinch and leaves the zoom to the caller.
    /// </summary>
    private bool IsMoving()
    {
        Touch touchZero = Input.GetTouch(0);
        Touch touchOne = Input.GetTouch(1);
        bool isPinching = false;

        Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
        Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

        float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
        float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

        float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;

        // A pinch needs the change in finger spacing to exceed 10 px when either finger moved more
        // than 10 px this frame, or 5 px otherwise; both fingers sliding 12 px the same way keep
        // their spacing and count as a pan. If neither touch is Moved or Stationary, the gesture
        // is treated as a pan.
        if (touchZero.phase == TouchPhase.Moved || touchZero.phase == TouchPhase.Stationary || touchOne.phase == TouchPhase.Moved || touchOne.phase == TouchPhase.Stationary)
        {
            if (touchZero.deltaPosition.magnitude > 10f || touchOne.deltaPosition.magnitude > 10f)
            {
                // Les touches sont en mouvement
                isPinching = false;
                if (Mathf.Abs(deltaMagnitudeDiff) > 10f) // La différence doit être plus grande pour un mouvement de zoom
                {
                    isPinching = true;
                }
            }
            else
            {
                // Les touches ne bougent pas
                if (Mathf.Abs(deltaMagnitudeDiff) > 5f) // La différence peut être beaucoup plus petite pour un mouvement de zoom et les cas de mouvements ambigüs
                {
                    isPinching = true;
                }
            }
        }

        if (!isPinching)
        {
            Vector2 delta = (touchOne.deltaPosition + touchZero.deltaPosition) / 2;

            MoveCamera(delta);

            return true;
        }

        return false;
    }

    Vector2 previousMousePosition = Vector2.zero;
    bool freeMovementMode = false;
    /// <summary>
    /// Pans by moving the target in world X and Z, after turning the target to face the camera;
    /// delta is in screen pixels, negated unless the matching invert flag is set, and scaled by
    /// sensitivity and frame time.
    /// </summary>
    private void MoveCamera(Vector2 delta)
    {
        Vector3 cameraPosition = transform.position;
        Vector3 finalDelta = Vector3.zero;

        m_Target.LookAt(transform);

        delta.x *= InvertMoveX ? 1 : -1;
        delta.y *= InvertMoveZ ? 1 : -1;

        // The limit is tested on the camera's position after the step, not the target's, and a
        // step that would leave the open range is dropped whole: a 20 px move at sensitivity 0.5
        // and 0.02 s is 0.2, so camera x 4.9 would reach 5.1 and no x movement happens that frame.
        if (LimitMoveX)
        {
            float xDelta = delta.x * SensibilityX * Time.deltaTime;
            cameraPosition.x += xDelta;
            if (cameraPosition.x > xMinMoveLimit && cameraPosition.x < xMaxMoveLimit)
            {
                finalDelta.x = xDelta;
            }
        }
        else
        {
            finalDelta.x = delta.x * SensibilityX * Time.deltaTime;
        }

        if (LimitMoveZ)
        {
            float zDelta = delta.y * SensibilityZ * Time.deltaTime;
            cameraPosition.z += zDelta;
            if (cameraPosition.z > zMinMoveLimit && cameraPosition.z < zMaxMoveLimit)
            {
                finalDelta.z = zDelta;
            }
        }
        else
        {
            finalDelta.z = delta.y * SensibilityZ * Time.deltaTime;
        }

        // La cible se déplace, et la caméra la suit dans Update
        m_Target.position += finalDelta;
    }

    //Draw the min and max distance if a camera is selected
    private void OnDrawGizmosSelected()
    {
        if (m_Camera != null)
        {
            Gizmos.color = Color.gray;
            Gizmos.DrawWireSphere(m_Target.transform.position, minDistance);
            Gizmos.DrawWireSphere(m_Target.transform.position, maxDistance);
        }
    }
}
