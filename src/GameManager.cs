/*
 * Scene controller reached through the static instance. Start shows the launch screen, frames the
 * root space and puts cursor helpers on the buttons; Launch then zooms into the root. Each frame,
 * Update turns a short click on a GraniliaSpace collider into a zoom and switches the cursor on
 * hover. GraniliaSpace.Zoom calls back here to set the current space, popup, navigation icons and
 * background colour, while Back, Next and Previous move the focus between spaces.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake; any later GameManager destroys its own GameObject.
    /// </summary>
    public static GameManager instance;
    /// <summary>
    /// Root of the space hierarchy; focusing it hides navigation and shows the ground.
    /// </summary>
    public GraniliaSpace m_PepiniereHierarchy;
    /// <summary>
    /// Space in focus, set by UpdateCurrentSpace, Back and click handling.
    /// </summary>
    public GraniliaSpace m_CurrentSpace;
    public GraniliaSpace[] m_GraniliaSpaces;
    public GraniliaSpace m_ground;

    public Shader m_TransparentShader;
    public Shader m_StandardShader;
    public Shader m_UnlitShader;

    public AnimationCurve m_Curve;

    public GameObject m_NavigationButtons;
    public Image m_PreviousButtonSpaceIcon;
    public Image m_NextButtonSpaceIcon;
    public Button m_PreviousButton;
    public Button m_NextButton;
    public Button m_BackButton;

    public GameObject m_LauchScreen;
    public GameObject m_MainScreen;

    public GameObject m_APropos;
    public GameObject m_BlackBackground;

    public Popup m_Popup;

    public OrbitalCamera m_OrbitalCamera;
    public CameraLocation m_InitialCameraLocation;

    public Canvas m_BackgroundCanvas;
    private Coroutine m_ChangeColorCoroutine;

    /// <summary>
    /// Seconds shared by every fade, move and colour change, and by the delay before colliders and
    /// navigation buttons react again.
    /// </summary>
    public float m_AnimDuration = 1f;


    /// <summary>
    /// Seconds the primary button has been held, reset on each release.
    /// </summary>
    float m_MouseDownLapsTime = 0;
    /// <summary>
    /// Releases after a shorter hold count as clicks; longer holds never zoom.
    /// </summary>
    float m_MouseDownLimitLapsTime = 0.25f;

    public float m_EtiquetteScaleFactor = 0.1f;

    public PointerManager m_PointerManager;

    /// <summary>
    /// True while the pointer is over a button carrying CustomCursor; it keeps Update from
    /// restoring the default cursor when its ray hits nothing.
    /// </summary>
    public bool m_CustomCursor;

    private Button[] m_Buttons;
    /// <summary>
    /// Pointer id passed to IsPointerOverGameObject, refreshed at the top of every Update.
    /// </summary>
    int fingerID = -1;

    public Text m_VersionApp;

    private void Awake()
    {
        // Only the first instance is kept; a duplicate removes its whole GameObject at once and
        // logs an error.
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            DestroyImmediate(this.gameObject);
            Debug.LogError("Multiple GameManagers Found");
        }
        fingerID = 0;
    }

    void Start()
    {
        // At first only the launch screen shows; navigation, popup and the about window stay
        // hidden until Zoom or OpenWindow turns them on.
        m_NavigationButtons.gameObject.SetActive(false);   
        m_Popup.gameObject.SetActive(false);
        m_BlackBackground.gameObject.SetActive(false);
        m_APropos.gameObject.SetActive(false);
        m_CurrentSpace = m_PepiniereHierarchy;
        m_LauchScreen.SetActive(true);

        // Frames the root space from a 45-degree yaw over 0.1 seconds, close to a jump.
        Quaternion r = Quaternion.Euler(0, 45, 0);
        m_OrbitalCamera.AnimateCamera(m_PepiniereHierarchy.m_InitialPosition, r, m_PepiniereHierarchy.m_DistanceTargetToOrthographicCamera, 0.1F);

        // FindObjectsOfType returns active objects only, so inactive buttons get no CustomCursor
        // and inactive spaces are left out of m_GraniliaSpaces.
        m_Buttons = FindObjectsOfType<Button>();
        foreach(Button button in m_Buttons)
        {
            button.gameObject.AddComponent<CustomCursor>();
        }

        m_GraniliaSpaces = FindObjectsOfType<GraniliaSpace>();

        

        m_VersionApp.text = "Granilia 3D version " + Application.version;
    }
	
	void Update()
	{
		// La souris est le pointeur -1 de l'EventSystem, un doigt y porte son propre identifiant
		fingerID = Input.touchCount > 0 ? Input.GetTouch(0).fingerId : -1;

		// Adds up per frame while held; for example, 15 frames at 60 fps make 0.25 s, which
		// already fails the click test below.
		if (Input.GetButton("Fire1"))
		{
            m_MouseDownLapsTime += Time.deltaTime;
		}


        // This test must run before the reset further down, on the same release frame, or the hold
        // time would always read zero.
        if (Input.GetMouseButtonUp(0) && m_MouseDownLapsTime < m_MouseDownLimitLapsTime)
        {
            Ray camRay = m_OrbitalCamera.m_Camera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            if (Physics.Raycast(camRay, out hit))
            {
                if (hit.transform.gameObject.GetComponent<GraniliaSpace>() != null)
                {
                    // Check if not hover UI
                    if(!EventSystem.current.IsPointerOverGameObject(fingerID))
                    {
                        // Zoom sets m_CurrentSpace again through UpdateCurrentSpace.
                        m_CurrentSpace = hit.transform.gameObject.GetComponent<GraniliaSpace>();
                        m_CurrentSpace.Zoom();
                    }
                }
            }
        }


        if(Input.GetMouseButtonUp(0))
        {
            m_MouseDownLapsTime = 0;
        }



        // The hover check runs every frame. A space under the pointer and not under UI shows the
        // custom cursor. A miss restores the default cursor unless a button holds it. A hit on
        // anything else leaves the cursor unchanged.
        Ray ray = m_OrbitalCamera.m_Camera.ScreenPointToRay(Input.mousePosition);
        RaycastHit hitInfo;
        if (Physics.Raycast(ray, out hitInfo))
        {
            if (hitInfo.transform.gameObject.GetComponent<GraniliaSpace>() != null)
            {
                if (!EventSystem.current.IsPointerOverGameObject(fingerID))
                {
                    m_PointerManager.OnMouseEnter();
                }
                
            }
        }
        else if(m_CustomCursor == false)
        {
            m_PointerManager.OnMouseExit();
        }

           
    }

    /// <summary>
    /// Zooming into the root also frames the camera and sets the background; only then is the
    /// launch screen swapped for the main screen.
    /// </summary>
    public void Launch()
    {
        m_PepiniereHierarchy.Zoom();
        m_LauchScreen.SetActive(false);
        m_MainScreen.SetActive(true);
    }

    /// <summary>
    /// Called first thing in GraniliaSpace.Zoom; the popup takes the space's icon, title, text and
    /// colour.
    /// </summary>
    public void UpdateCurrentSpace(GraniliaSpace space)
    {
        m_CurrentSpace = space;
        m_Popup.Initialize(space);
    }

    // Le bouton retour ramène à l'espace parent
    public void Back()
    {
        // Expects the current space to have a parent space.
        m_CurrentSpace = m_CurrentSpace.m_ParentSpace;
        m_CurrentSpace.Zoom();

        // Zoom already hides navigation for the root; here navigation is hidden again for the root
        // and shown for any other level.
        if (m_CurrentSpace == m_PepiniereHierarchy)
        {
            HideNavigationButtons();
        }
        else
        {
            DisplayNavigationButtons();
        }
    }

    // Lorsqu'il n'y a pas d'espace suivant, c'est le premier espace qui est choisi
    public void Next()
    {
        // true steps to the following interactive sibling and false to the preceding one, wrapping
        // at the ends.
        m_CurrentSpace.Next(true);
    }

    // Lorsqu'il n'y a pas d'espace précédent, c'est le dernier espace qui est choisi
    public void Previous()
    {
        m_CurrentSpace.Next(false);
    }

    public void DisplayNavigationButtons()
    {
        // Navigation buttons and the popup are always shown and hidden together.
        m_NavigationButtons.gameObject.SetActive(true);
        m_Popup.gameObject.SetActive(true);
    }

    public void HideNavigationButtons()
    {
        m_NavigationButtons.gameObject.SetActive(false);
        m_Popup.gameObject.SetActive(false);
    }

    // Pour chaque changement d'espace, on change les icones qui lui correpond
    public void InitializeIconButtons(Sprite previousSprite, Sprite nextSprite)
    {
        m_PreviousButtonSpaceIcon.sprite = previousSprite;
        m_NextButtonSpaceIcon.sprite = nextSprite;
    }

    // Pour chaque changement d'espace, on change la couleur de fond
    public void ChangeBackgroundColor(Color color)
    {
        // The field keeps only the handle of the latest run; earlier runs are not stopped here.
        m_ChangeColorCoroutine = StartCoroutine(ChangeColor(color));
    }

    IEnumerator ChangeColor(Color color)
    {
        float timer = 0;
        // Starts from the colour the background has now, so a run started mid-transition continues
        // from there.
        Color initialColor = m_BackgroundCanvas.GetComponent<Image>().color;

        while(timer <= m_AnimDuration)
        {
            // Eased by m_Curve; for example, with m_AnimDuration 1 and timer 0.5, the colour sits
            // at m_Curve.Evaluate(0.5) between the start and the target.
            float t = timer / instance.m_AnimDuration;
            m_BackgroundCanvas.GetComponent<Image>().color = Color.Lerp(initialColor, color, m_Curve.Evaluate(t));
            timer += Time.deltaTime;
            yield return null;
        }

        // The loop can end with t just under 1, so the exact target is set last.
        m_BackgroundCanvas.GetComponent<Image>().color = color;
    }

    public void CloseWindow()
    {
        m_BlackBackground.gameObject.SetActive(false);
        m_APropos.gameObject.SetActive(false);
        // Closing the about window lets the orbital camera move again.
        m_OrbitalCamera.m_AllowedToMove = true;
    }

    public void OpenWindow()
    {
        // The about window opens over a dark backdrop, and the orbital camera is frozen until
        // CloseWindow.
        m_BlackBackground.gameObject.SetActive(true);
        m_APropos.gameObject.SetActive(true);
        m_OrbitalCamera.m_AllowedToMove = false;
    }

    public void Quit()
    {
        // Has no effect in the editor; it exits a built player.
        Application.Quit();
    }
}
