using UnityEngine;

public enum InputMode
{
    touch,
    mouse
}

/// <summary>
/// Publishes which input is active through static fields, so every instance shares one state; other
/// scripts read them.
/// </summary>
public class OrbitalCamera_InputSelector : MonoBehaviour 
{
	public float m_RotationSensibility;
	public float m_ShortClickDuration;

	public static InputMode m_InputMode = InputMode.touch;

	public static bool touchMode = false;
	public static bool inputModeChanged = false;
	public static bool isLongClick = false;
	public static bool isShortClick = false;
	public static bool isMoveTouch = false;
	public static bool isStationaryTouch = false;

	private float m_timeBegan = 0f;
	private bool m_timerLaunched = false;
	private float m_timer = 0f;
	private bool m_isOnlyMove = false;

	bool m_FirstTime = true;

	void Start () 
	{
		Input.simulateMouseWithTouches = true;
		OrbitalCamera_InputSelector.inputModeChanged = true;

        touchMode = false;
    }

    void Update () 
    {
        // The first frame after Start returns early, so the inputModeChanged raised in Start stays
        // visible for a full frame.
        if (m_FirstTime)
        {
			m_FirstTime = false;
            return;
		}

		// inputModeChanged lasts exactly one frame: it is cleared here before this frame's checks
		// can raise it again.
		if (OrbitalCamera_InputSelector.inputModeChanged)
			OrbitalCamera_InputSelector.inputModeChanged = false;

		if (Input.GetMouseButtonDown (0) && Input.touchCount == 0) {
			m_InputMode = InputMode.mouse;

			if (touchMode) {
				OrbitalCamera_InputSelector.inputModeChanged = true;
				touchMode = false;
			}
		}

		// A click simulated from a touch (enabled in Start) is not taken as the mouse above, so
		// touches keep touch mode without raising inputModeChanged again.
		if (Input.touches.Length > 0) {
			m_InputMode = InputMode.touch;

			if (!touchMode) {
				OrbitalCamera_InputSelector.inputModeChanged = true;
				touchMode = true;
			}
		}

		// Never true here, because the block above already set touchMode whenever touches exist.
		if(Input.touches.Length>0 && !touchMode) {
			OrbitalCamera_InputSelector.inputModeChanged = true;
			touchMode = true;
		}

		// Un appui ou un toucher lance le chronomètre ; un geste qui n'a pas été pris est oublié
		if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
		{
			isLongClick = isShortClick = isMoveTouch = isStationaryTouch = false;
			m_timeBegan = Time.time;
			m_timerLaunched = true;
			m_isOnlyMove = false;
		}

		if (m_timerLaunched)
		{
			m_timer = Time.time - m_timeBegan;

			if (touchMode)
			{
				// Un doigt qui bouge fait tourner la caméra ; levé vite sans avoir bougé, c'est un toucher court
				if (Input.touchCount > 0 && Input.GetTouch(0).deltaPosition.magnitude > m_RotationSensibility)
				{
					m_isOnlyMove = true;
					isMoveTouch = Input.touchCount == 1;
				}

				if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended)
				{
					isStationaryTouch = !m_isOnlyMove && m_timer <= m_ShortClickDuration;
					isMoveTouch = false;
					m_timerLaunched = false;
				}
			}
			else
			{
				// Tenu longtemps ou déplacé, c'est un clic long jusqu'au relâchement ; sinon un clic court
				if (Input.GetMouseButton(0) && (m_timer > m_ShortClickDuration || new Vector2(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y")).magnitude > m_RotationSensibility))
				{
					isLongClick = true;
				}

				if (Input.GetMouseButtonUp(0))
				{
					isShortClick = !isLongClick;
					isLongClick = false;
					m_timerLaunched = false;
				}
			}
		}
	}
}
