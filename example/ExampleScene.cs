using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The scene, built in code as the editor would have laid it out: the managers, the camera rig, an
/// emplacement, the spaces with their models and labels, and the UI.
/// </summary>
public class ExampleScene
{
    public readonly Dictionary<string, GameObject> m_Objects = new Dictionary<string, GameObject>();
    public readonly List<GraniliaSpace> m_Spaces = new List<GraniliaSpace>();
    public GameManager m_GameManager;
    public OrbitalCamera m_OrbitalCamera;
    public Camera m_Camera;
    public CameraLocation m_Emplacement;
    GameObject m_Managers;
    Shader m_Standard = new Shader { name = "Standard" };

    // Loads the scene and runs its first frame.
    public static ExampleScene Load()
    {
        Host.Reset();
        ExampleScene scene = new ExampleScene();
        Host.Load(scene.Build);
        Host.Frame();
        return scene;
    }

    public GraniliaSpace Space(string name) => m_Objects[name].GetComponent<GraniliaSpace>();

    GameObject Make(string name, GameObject parent = null, Vector3 position = default)
    {
        GameObject g = new GameObject(name);
        g.transform.parent = parent?.transform;
        g.transform.position = position;
        m_Objects[name] = g;
        return g;
    }

    Button MakeButton(string name, GameObject parent, UnityEngine.Events.UnityAction call)
    {
        Button button = Make(name, parent).AddComponent<Button>();
        button.onClick.AddListener(call);
        return button;
    }

    void Build()
    {
        // Le sélecteur d'entrée est mis à jour avant la caméra
        m_Managers = Make("Managers");
        OrbitalCamera_InputSelector selector = m_Managers.AddComponent<OrbitalCamera_InputSelector>();
        selector.m_ShortClickDuration = 0.2f;
        selector.m_RotationSensibility = 2f;
        m_GameManager = m_Managers.AddComponent<GameManager>();
        PointerManager pointer = m_Managers.AddComponent<PointerManager>();
        pointer.cursorTexture = new Texture2D { name = "cursor" };
        TransparencyManager transparency = m_Managers.AddComponent<TransparencyManager>();
        transparency.m_StartTransparencyDotProduct = 0.3f;
        m_Managers.AddComponent<MyExampleScript>();
        Make("EventSystem").AddComponent<EventSystem>();

        // La caméra regarde la cible d'en haut, à 45 degrés
        Quaternion view = Quaternion.Euler(30, 45, 0);
        GameObject target = Make("CameraTarget");
        m_OrbitalCamera = Make("Camera", null, view * Vector3.back * 10).AddComponent<OrbitalCamera>();
        m_OrbitalCamera.transform.rotation = view;
        m_Camera = Make("MainCamera", m_OrbitalCamera.gameObject, m_OrbitalCamera.transform.position).AddComponent<Camera>();
        m_Camera.transform.rotation = view;
        m_Camera.orthographic = true;
        m_Camera.orthographicSize = 10;
        m_OrbitalCamera.m_Camera = m_Camera;
        m_OrbitalCamera.m_Target = target.transform;
        m_OrbitalCamera.initialAngleX = 0;
        m_OrbitalCamera.initialAngleY = 0;
        m_OrbitalCamera.distance = 10;
        m_OrbitalCamera.minDistance = 2;
        m_OrbitalCamera.maxDistance = 15;
        m_OrbitalCamera.keyboardControl = true;
        m_OrbitalCamera.m_DefaultAnimationDuration = 1;
        m_Managers.AddComponent<CameraPositionControler>().m_OrbitalCamera = m_OrbitalCamera;

        Quaternion emplacementView = Quaternion.Euler(30, 135, 0);
        m_Emplacement = Make("Emplacement", null, new Vector3(0, 0, 6) + emplacementView * Vector3.back * 8).AddComponent<CameraLocation>();
        m_Emplacement.transform.rotation = emplacementView;
        m_Emplacement.m_CameraTargetLocation = Make("EmplacementTarget", null, new Vector3(0, 0, 6)).transform;
        m_Emplacement.m_MinDistance = 3;
        m_Emplacement.m_MaxDistance = 12;
        m_Emplacement.gameObject.AddComponent<BoxCollider>();

        GraniliaSpace root = MakeSpace("Site", null, Vector3.zero, "Site", true, new Color(0.3f, 0.5f, 0.3f), 10);
        GraniliaSpace serreA = MakeSpace("SerreA", root, new Vector3(-4, 0, 4), "Serre A", true, new Color(0.8f, 0.3f, 0.2f), 5);
        MakeSpace("SerreB", root, new Vector3(4, 0, -4), "Serre B", true, new Color(0.2f, 0.4f, 0.8f), 5);
        MakeSpace("SerreC", root, new Vector3(4, 0, 4), "Serre C", true, new Color(0.9f, 0.8f, 0.2f, 0.5f), 5);
        MakeSpace("Local", root, new Vector3(-4, 0, -4), "Local technique", false, new Color(0.5f, 0.5f, 0.5f), 5);
        MakeSpace("SerreA-Nord", serreA, new Vector3(-5.5f, 0, 4), "Serre A nord", true, new Color(0.9f, 0.4f, 0.3f), 3);
        MakeSpace("SerreA-Sud", serreA, new Vector3(-2.5f, 0, 4), "Serre A sud", true, new Color(0.7f, 0.2f, 0.1f), 3);
        GraniliaSpace ground = MakeSpace("Sol", null, new Vector3(0, -1, 0), "Sol", false, new Color(0.4f, 0.3f, 0.2f), 10);

        GameObject canvas = Make("Canvas");
        canvas.AddComponent<Canvas>();
        GameObject launch = Make("LaunchScreen", canvas);
        MakeButton("Launch", launch, m_GameManager.Launch);
        GameObject main = Make("MainScreen", canvas);
        MakeButton("About", main, m_GameManager.OpenWindow);
        MakeButton("Quit", main, m_GameManager.Quit);
        main.SetActive(false);
        GameObject navigation = Make("Navigation", canvas);
        GameObject popup = Make("Popup", canvas);
        Popup popupWindow = popup.AddComponent<Popup>();
        popupWindow.m_Icon = Make("PopupIcon", popup).AddComponent<Image>();
        popupWindow.m_Title = Make("PopupTitle", popup).AddComponent<Text>();
        popupWindow.m_Content = Make("PopupContent", popup).AddComponent<Text>();
        popupWindow.m_BorderColorContent = Make("PopupBorder", popup).AddComponent<Image>();
        popupWindow.m_BackgroundColorTitle = Make("PopupTitleBackground", popup).AddComponent<Image>();
        GameObject about = Make("AboutWindow", canvas);
        MakeButton("Close", about, m_GameManager.CloseWindow);
        Link link = Make("Link", about).AddComponent<Link>();
        link.m_url = "contact@example.org";
        link.m_mailto = true;
        link.gameObject.AddComponent<Button>().onClick.AddListener(link.Open);
        GameObject background = Make("Background");
        background.AddComponent<Image>();

        GameManager gm = m_GameManager;
        gm.m_PepiniereHierarchy = root;
        gm.m_ground = ground;
        gm.m_TransparentShader = new Shader { name = "Transparent" };
        gm.m_StandardShader = m_Standard;
        gm.m_UnlitShader = new Shader { name = "Unlit" };
        gm.m_Curve = AnimationCurve.EaseInOut(0, 0, 1, 1);
        gm.m_NavigationButtons = navigation;
        gm.m_PreviousButton = MakeButton("Previous", navigation, gm.Previous);
        gm.m_PreviousButtonSpaceIcon = Make("PreviousIcon", navigation).AddComponent<Image>();
        gm.m_NextButton = MakeButton("Next", navigation, gm.Next);
        gm.m_NextButtonSpaceIcon = Make("NextIcon", navigation).AddComponent<Image>();
        gm.m_BackButton = MakeButton("Back", navigation, gm.Back);
        gm.m_LauchScreen = launch;
        gm.m_MainScreen = main;
        gm.m_APropos = about;
        gm.m_BlackBackground = Make("BlackBackground", canvas);
        gm.m_Popup = popupWindow;
        gm.m_OrbitalCamera = m_OrbitalCamera;
        gm.m_InitialCameraLocation = m_Emplacement;
        gm.m_BackgroundCanvas = background.AddComponent<Canvas>();
        gm.m_PointerManager = pointer;
        gm.m_VersionApp = Make("Version", launch).AddComponent<Text>();
    }

    // Un espace : son noeud cliquable, son modèle à part, son étiquette
    GraniliaSpace MakeSpace(string name, GraniliaSpace parent, Vector3 position, string title, bool interactive, Color color, float distance)
    {
        GameObject node = Make(name, parent?.gameObject, position);
        node.AddComponent<BoxCollider>();
        GraniliaSpace space = node.AddComponent<GraniliaSpace>();
        space.m_Title = title;
        space.m_Content = "Description de " + title;
        space.m_Icon = new Sprite { name = name + "Icon" };
        space.m_IsInteractive = interactive;
        space.m_Color = new Color(color.r, color.g, color.b);
        space.m_BackgroundColor = new Color(color.r / 2, color.g / 2, color.b / 2);
        space.m_DistanceTargetToCamera = distance;
        space.m_DistanceTargetToOrthographicCamera = distance;
        space.m_InitialTransformPosition = node.transform;

        // Le modèle regarde vers le bas : il s'efface quand la caméra passe à l'horizontale
        space.m_Model = Make(name + "Model", null, position);
        space.m_Model.transform.rotation = Quaternion.Euler(90, 0, 0);
        space.m_Model.AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material(m_Standard) { color = color } };
        DotProduct dotProduct = space.m_Model.AddComponent<DotProduct>();
        dotProduct.m_Camera = m_Camera.gameObject;
        dotProduct.m_GraniliaSpace = space;

        GameObject label = Make(name + "Label", node, position + Vector3.up * 1.5f);
        label.AddComponent<CanvasGroup>();
        Etiquette etiquette = label.AddComponent<Etiquette>();
        etiquette.m_LineRenderer = label.AddComponent<LineRenderer>();
        etiquette.m_LookAt = Make(name + "Head", label, label.transform.position).transform;
        etiquette.m_LookAt.gameObject.AddComponent<LookAtCamera>().m_camera = m_Camera.transform;
        etiquette.m_Rectangle = MakeButton(name + "Tag", label, etiquette.OnClick).transform;
        etiquette.m_Rectangle.position = label.transform.position + Vector3.up;
        etiquette.m_Target = Make(name + "Pin", label, position).transform;
        etiquette.OnEvent.AddListener(space.Zoom);
        etiquette.OnEvent.AddListener(m_Managers.GetComponent<MyExampleScript>().OnClick);
        space.m_3DEtiquette = etiquette;
        m_Spaces.Add(space);
        return space;
    }
}
