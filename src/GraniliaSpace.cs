/*
 * One node in a nested hierarchy of spaces, owning a 3D model, an optional label and collider, and
 * child spaces found on its child transforms. Awake and Start build the child, parent,
 * interactive-neighbour, renderer and material lists in an order where later lists read earlier
 * ones. Zoom is the entry point: it updates GameManager, hides sibling and aunt branches, shows
 * this space with its children and grandchildren, recolours the background and turns the orbital
 * camera toward it. Showing and hiding run as coroutines that fade material alpha over
 * GameManager.m_AnimDuration, with per-material targets derived from DotProduct values and
 * TransparencyManager factors. Colliders and navigation buttons wait out the same duration before
 * reacting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GraniliaSpace : MonoBehaviour
{
    [HideInInspector]
    public Renderer[] m_ObjectsRenderer;
    /// <summary>
    /// Filled in Start from the model; FadeAnimation matches materials against their renderers to
    /// find transparency targets.
    /// </summary>
    public DotProduct[] m_DotProducts;

    [HideInInspector]
    public List<Material> m_Materials;

    /// <summary>
    /// Its position at Start becomes m_InitialPosition, where the model is placed and the camera
    /// aims.
    /// </summary>
    public Transform m_InitialTransformPosition;
    [HideInInspector]
    public Vector3 m_InitialPosition;

    public Transform m_FadeRefPosition;
    /// <summary>
    /// Every GraniliaSpace at or below this one; GetComponentsInChildren includes the component on
    /// this object too.
    /// </summary>
    public GraniliaSpace[] m_Subspaces;
    /// <summary>
    /// Spaces on immediate child transforms, filled in Awake so that every Start can rely on it.
    /// </summary>
    public List<GraniliaSpace> m_DirectSubspaces;
    /// <summary>
    /// Interactive direct children, followed by the parent when there is one.
    /// </summary>
    public List<GraniliaSpace> m_DirectInteractiveSpaces;
    [HideInInspector]
    public GraniliaSpace m_ParentSpace;
    public GameObject m_Model;
    public Sprite m_Icon;
    public string m_Title;

    [TextArea(3, 10)]
    public string m_Content;

    private Coroutine m_FadeCoroutine;
    private Coroutine m_TranslateCoroutine;
    private Coroutine m_ActivateColliderCoroutine;
    private Coroutine m_ActivateButtonsCoroutine;

    /// <summary>
    /// Interactive spaces are the ones Next, Previous and the navigation icons cycle through.
    /// </summary>
    public bool m_IsInteractive;
    /// <summary>
    /// Set the moment a fade starts, not when it ends; Hide and Show test it to avoid starting the
    /// same fade twice.
    /// </summary>
    public bool m_IsVisible = true;

    public Color m_Color;

    public Etiquette m_3DEtiquette;

    public float m_DistanceTargetToCamera = 10f;
    public float m_DistanceTargetToOrthographicCamera = 10f;

    public Color m_BackgroundColor;

    /// <summary>
    /// Yaw the camera turns to on Zoom: 45, 135, 225 or 315.
    /// </summary>
    int m_VisualisationAngle = 45;

    void Awake()
    {
        // Done in Awake so every space has its children listed before any Start reads
        // m_DirectSubspaces.
        InitializeDirectSubspaces();

        if(m_3DEtiquette)
        {
            m_3DEtiquette.gameObject.SetActive(true);
        }
    }

    void Start()
    {
        // Order matters here: InitializeDirectInteractiveSpaces needs m_ParentSpace, and
        // InitializeMaterials needs m_ObjectsRenderer.
        m_InitialPosition = m_InitialTransformPosition.position;
        InitializeSubspaces();
        InitializeParentSpace();
        InitializeDirectInteractiveSpaces();
        InitializeObjectsRenderer();
        InitializeDotProducts();
        InitializeMaterials();

        // Colliders start off; ActivateSpace turns them on for the children of the space in focus.
        if (GetComponent<Collider>())
        {
            GetComponent<Collider>().enabled = false;
        }

        // The model starts at the same point ReinitializePosition later brings it back to.
        m_Model.transform.position = m_InitialPosition;
       
    }

	void Update()
	{
		
	}

    // Pour chaque espace on fait la liste des espaces auquels elle est connectée
    public void InitializeDirectInteractiveSpaces()
    {
        // Appends without clearing, so a second call would list every entry twice.
        foreach (GraniliaSpace subspace in m_DirectSubspaces)
        {
            if(subspace.m_IsInteractive == true)
            {
                m_DirectInteractiveSpaces.Add(subspace);
            }
        }

        if(m_ParentSpace != null)
            m_DirectInteractiveSpaces.Add(m_ParentSpace);
    }


    // On récupère tous les espaces enfants
    public void InitializeDirectSubspaces()
    {
        // Only immediate children are scanned; deeper spaces sit in their own parents' lists.
        foreach (Transform child in transform)
        {
            if(child.GetComponent<GraniliaSpace>() != null)
            {
                m_DirectSubspaces.Add(child.GetComponent<GraniliaSpace>());
            }
            
        }
    }

    public void InitializeSubspaces()
    {
        m_Subspaces = GetComponentsInChildren<GraniliaSpace>();
    }

    public void InitializeParentSpace()
    {
        if(transform.parent != null)
        m_ParentSpace = transform.parent.GetComponent<GraniliaSpace>();
    }

    public void InitializeObjectsRenderer()
    {
        // GetComponentsInChildren skips inactive objects by default, so only renderers active at
        // Start are collected; the same holds for the DotProduct search below.
        m_ObjectsRenderer = m_Model.GetComponentsInChildren<Renderer>();
    }

    public void InitializeDotProducts()
    {
        m_DotProducts = m_Model.GetComponentsInChildren<DotProduct>();
    }

    // On met dans une liste tout les matériaux contenus dans l'espace
    public void InitializeMaterials()
    {
        for (int i = 0; i < m_ObjectsRenderer.Length; i++)
        {
            for (int j = 0; j < m_ObjectsRenderer[i].materials.Length; j++)
            {
                m_Materials.Add(m_ObjectsRenderer[i].materials[j]);
            }
        }
       
    }

    // Active ou désactive les espaces enfants
    public void ActivateSubspaces(bool on)
    {
        // Only direct children change; grandchildren keep their collider and label state.
        foreach (GraniliaSpace space in m_DirectSubspaces)
        {
            space.ActivateSpace(on);
        }
    }

    public void ActivateSpace(bool on)
    {

        // Disabling is immediate, while enabling waits one m_AnimDuration in ActivateCollider, so
        // the collider comes on only after the show animation's time.
        if (!on)
        {
            Collider col = GetComponent<Collider>();
            if (col)
            {
                col.enabled = on;
            }
        }
        else
        {
            m_ActivateColliderCoroutine = StartCoroutine(ActivateCollider(on));
        }

        // The label object is reactivated only when showing; when hiding it stays active and
        // Display(false) handles it.
        if(m_3DEtiquette)
        {
            if (on)
            {
                m_3DEtiquette.gameObject.SetActive(true);
            }

            m_3DEtiquette.Display(on);
        }
    }

    IEnumerator ActivateCollider(bool on)
    {
        yield return new WaitForSeconds(GameManager.instance.m_AnimDuration);

        Collider collider = GetComponent<Collider>();

        if (collider)
        {
            collider.enabled = on;
        }
        
    }

    IEnumerator ActivateButtons()
    {
        // Re-enables the three navigation buttons that Zoom locked, after the same duration as the
        // animations.
        yield return new WaitForSeconds(GameManager.instance.m_AnimDuration);

        GameManager.instance.m_PreviousButton.interactable = true;
        GameManager.instance.m_NextButton.interactable = true;
        GameManager.instance.m_BackButton.interactable = true;
    }

    // Animation qui fait apparaitre ou dispaitre un espace
    IEnumerator FadeAnimation(bool fadeOut)
    {
        float timer = 0;
        while (timer <= GameManager.instance.m_AnimDuration)
        {   
            foreach(Material material in m_Materials)
            {
                // threshold is the alpha this material should end at when fully shown. It defaults
                // to 1; a material on a DotProduct renderer instead gets InverseLerp of its dot
                // product between TransparencyManager's two limits, times its dictionary factor.
                // For example, limits 0.2 and 0.8, a dot product of 0.5 and a factor of 1 give
                // 0.5.
                float threshold = 1;
                for(int i = 0; i < m_DotProducts.Length; i++)
                {
                    if (m_DotProducts[i].m_Renderer)
                    {
                        Material[] materials = m_DotProducts[i].m_Renderer.materials;

                        for (int j = 0; j < materials.Length; j++)
                        {

                            if (material == materials[j])
                            {
                                threshold = Mathf.InverseLerp(TransparencyManager.instance.m_FullTransparencyDotProduct, TransparencyManager.instance.m_StartTransparencyDotProduct, m_DotProducts[i].m_DotProduct);
                                // Requires the material to be a key of m_Material_Dictionnary.
                                threshold *= TransparencyManager.instance.m_Material_Dictionnary[material];

                            }
                        }
                    }
                }
                

                

                

                // f climbs from 0 to threshold over the animation; with threshold 0.5, halfway
                // through it is 0.25.
                float f = timer / GameManager.instance.m_AnimDuration * threshold;


                // A material meant to end fully opaque is switched to Fade mode while its alpha is
                // below 1, so partial alpha can show.
                if (threshold == 1)
                {
                    if (material.color.a != 1)
                    {
                        TransparencyManager.instance.SetupMaterialWithBlendMode(material, "Fade");
                    }
                }

                // On fade-out, alpha runs from threshold down to 0 (0.25 halfway in the example
                // above), and continue skips the fade-in branch.
                if (fadeOut)
                {
                    if (material.color.a != 0)
                    {
                        material.color = new Color(material.color.r, material.color.g, material.color.b, threshold - f);
                        continue;
                    }
                }

                // On fade-in, alpha is set to f unless the material is already at 1 or exactly at
                // its threshold.
                if (material.color.a != 1)
                {
                    if (material.color.a != threshold)
                    {

                        material.color = new Color(material.color.r, material.color.g, material.color.b, f);
                        
                    }
                }

                
                
            }



            timer += Time.deltaTime;
            yield return null;
        }

        // On fade-out, the loop can stop just short of the end, so alpha is forced to 0 and the
        // model is deactivated.
        if (fadeOut)
        {
            foreach (Material material in m_Materials)
            {
                material.color = new Color(material.color.r, material.color.g, material.color.b, 0);
            }

            m_Model.SetActive(false);

            

        }
        else
        {

            foreach (Material material in m_Materials)
            {
                // At the end of a fade-in, materials whose dictionary factor is not 1 get their
                // exact threshold and stay transparent; this flag keeps them out of the opaque
                // snap below.
                bool isInFirstPlane = false;

                if (TransparencyManager.instance.m_Material_Dictionnary.ContainsKey(material) && TransparencyManager.instance.m_Material_Dictionnary[material] != 1)
                {
                    isInFirstPlane = true;

                    float threshold = 1;
                    for (int i = 0; i < m_DotProducts.Length; i++)
                    {
                        if (m_DotProducts[i].m_Renderer)
                        {
                            Material[] materials = m_DotProducts[i].m_Renderer.materials;

                            for (int j = 0; j < materials.Length; j++)
                            {

                                if (material == materials[j])
                                {
                                    threshold = Mathf.InverseLerp(TransparencyManager.instance.m_FullTransparencyDotProduct, TransparencyManager.instance.m_StartTransparencyDotProduct, m_DotProducts[i].m_DotProduct);
                                    threshold *= TransparencyManager.instance.m_Material_Dictionnary[material];

                                }
                            }
                        }
                    }

                    material.color = new Color(material.color.r, material.color.g, material.color.b, threshold);
                }


                // Any other material above 0.9 alpha is snapped to 1 and returned to Opaque mode;
                // one at or below 0.9 is left as it is.
                if (material.color.a > 0.9 && !isInFirstPlane)
                {
                    material.color = new Color(material.color.r, material.color.g, material.color.b, 1);
                    TransparencyManager.instance.SetupMaterialWithBlendMode(material, "Opaque");
                }

            }
        }
    }

    // Animation de translation de l'espace
    IEnumerator TranslateAnimation(Vector3 targetPos)
    {
        float timer = 0;
        // Eases the model from where it is now, not from its initial point, along
        // GameManager.m_Curve; the last assignment lands exactly on targetPos.
        Vector3 initialPos = m_Model.transform.position;

        while (timer <= GameManager.instance.m_AnimDuration)
        {
            float t = timer / GameManager.instance.m_AnimDuration;

            m_Model.transform.position = Vector3.Lerp(initialPos, targetPos, GameManager.instance.m_Curve.Evaluate(t));

            timer += Time.deltaTime;
            yield return null;
        }

        m_Model.transform.position = targetPos;
    }


    public void ReinitializePosition()
    {
        // Zoom's StopAllCoroutines cancels this move if it is still running.
        m_TranslateCoroutine = StartCoroutine(TranslateAnimation(m_InitialPosition));
    }


    // Fonction pour faire disparaitre les espaces
    public void Hide()
    {
       
        // Only a visible space starts its own fade-out; m_IsVisible flips at once, so a second
        // call does not start another.
        if(m_IsVisible == true)
        {
            m_FadeCoroutine = StartCoroutine(FadeAnimation(true));
            m_IsVisible = !m_IsVisible;
            
            ActivateSpace(false);

            foreach (GraniliaSpace subspace in m_DirectSubspaces)
            {
                if(subspace.m_IsVisible == true)
                {
                    subspace.m_FadeCoroutine = subspace.StartCoroutine(subspace.FadeAnimation(true));
                    subspace.m_IsVisible = false;
                }
            }

            ActivateSubspaces(false);
        }

        // Runs even when this space was already hidden, so its collider and label go off and any
        // direct child shown since then fades out too.
        ActivateSpace(false);

        foreach (GraniliaSpace subspace in m_DirectSubspaces)
        {
            if (subspace.m_IsVisible == true)
            {
                
                subspace.m_FadeCoroutine = subspace.StartCoroutine(subspace.FadeAnimation(true));
                subspace.m_IsVisible = false;
            }
        }

        ActivateSubspaces(false);
        
    }

    // Fonction pour faire apparaitre les espaces
    public void Show()
    {
        // The parent's model is reactivated without touching its fade state or m_IsVisible.
        if(m_ParentSpace)
            m_ParentSpace.m_Model.SetActive(true);

        // Activated before fading in, because a finished fade-out deactivates the model.
        m_Model.SetActive(true);

        if (m_IsVisible == false)
        {
            m_FadeCoroutine = StartCoroutine(FadeAnimation(false));
            m_IsVisible = true;
        }


        // The focused space itself gets no collider and hides its label; only its children become
        // clickable.
        ActivateSpace(false);

        // Children and grandchildren are made visible, the hidden ones fading back in, but only the
        // direct children get clickable colliders.
        foreach (GraniliaSpace subspace in m_DirectSubspaces)
        {
            subspace.m_Model.SetActive(true);
            if (subspace.m_IsVisible == false)
                subspace.m_FadeCoroutine = subspace.StartCoroutine(subspace.FadeAnimation(false));
            subspace.m_IsVisible = true;
            // Turns off grandchildren colliders and labels, which were on if this child was the
            // focus before.
            subspace.ActivateSubspaces(false);

            foreach (GraniliaSpace subsubspace in subspace.m_DirectSubspaces)
            {
                if (subsubspace.m_IsVisible == false)
                    subsubspace.m_FadeCoroutine = subsubspace.StartCoroutine(subsubspace.FadeAnimation(false));
                subsubspace.m_IsVisible = true;
                subsubspace.m_Model.SetActive(true);
            }
        }

        

        // Direct children get their labels now and their colliders after m_AnimDuration.
        ActivateSubspaces(true);

    }

    // Fonction pour afficher le bouton retour et l'espace parent
    public virtual void Zoom()
    {
        // Runs first, so the root check below compares this space with the root.
        GameManager.instance.UpdateCurrentSpace(this);

        // Stops only this space's own coroutines: fades, moves and collider delays. Animations on
        // other spaces keep running.
        StopAllCoroutines();

        // Navigation stays locked for one m_AnimDuration; ActivateButtons starts after
        // StopAllCoroutines, so it is not cancelled.
        GameManager.instance.m_PreviousButton.interactable = false;
        GameManager.instance.m_NextButton.interactable = false;
        GameManager.instance.m_BackButton.interactable = false; 
        m_ActivateButtonsCoroutine = StartCoroutine(ActivateButtons());



        // For the root, the ground is shown and navigation hidden; for any other space, the ground
        // fades out.
        if (GameManager.instance.m_CurrentSpace == GameManager.instance.m_PepiniereHierarchy)
        {
            GameManager.instance.m_ground.Show();
            GameManager.instance.HideNavigationButtons();
        }
        else
        {
            GameManager.instance.m_ground.Hide();
        }

        if (m_ParentSpace)
        {
            // Siblings are hidden before Show runs. The icons come from the previous and next
            // interactive siblings, wrapping at the ends.
            HideCousins();
            GameManager.instance.InitializeIconButtons(FindFollowingInteractiveSpace(false).m_Icon, FindFollowingInteractiveSpace(true).m_Icon);
            GameManager.instance.DisplayNavigationButtons();
        }

        // Below the second level, the parent's siblings are hidden too; this expects every
        // non-root space to have a parent.
        if ((this != GameManager.instance.m_PepiniereHierarchy) && (m_ParentSpace != GameManager.instance.m_PepiniereHierarchy))
        {
            
            m_ParentSpace.HideCousins();
        }

        Debug.Log("je zoome sur " + m_Title);
        // HideCousins marked the parent not visible without fading it, which lets a later zoom
        // back onto the parent fade it in again.
        Show();
        GameManager.instance.ChangeBackgroundColor(m_BackgroundColor);



        // Expects a CameraPositionControler in the scene; it is looked up again on every zoom.
        CameraPositionControler cameraPositionControler = FindObjectOfType<CameraPositionControler>();



        // The current yaw, from 0 up to 360, picks the diagonal of its quarter turn: 100 lies in
        // (90, 180] and gives 135, while 0 gives 45.
        float initAngle = cameraPositionControler.m_OrbitalCamera.transform.localEulerAngles.y;
        Debug.Log("initAngle : " + initAngle);
        if (-1<initAngle && initAngle <= 90)
        {
            m_VisualisationAngle = 45;
        }
        if (90<initAngle && initAngle <= 180) 
        {
            m_VisualisationAngle = 135;
        }
        if (180<initAngle && initAngle <= 270) 
        {
            m_VisualisationAngle = 225;
        }
        if (270<initAngle && initAngle <= 360)
        {
            m_VisualisationAngle = 315;
        }
        Debug.Log("m_VisualisationAngle : " + m_VisualisationAngle);
        Quaternion r = Quaternion.Euler(0, m_VisualisationAngle, 0);

        // The camera animates toward this space's initial position at the chosen yaw and its
        // orthographic distance.
        cameraPositionControler.m_OrbitalCamera.AnimateCamera(m_InitialPosition, r, m_DistanceTargetToOrthographicCamera);
    }


    // On fait disparaitre les espaces frères
    public void HideCousins()
    {
        // Marks the parent hidden without fading it; a parent space is required.
        m_ParentSpace.m_IsVisible = false;

        foreach (GraniliaSpace subspace in m_ParentSpace.m_DirectSubspaces)
        {

            // Every sibling's label is hidden, this space's included.
            if (subspace.m_3DEtiquette)
            {   
                subspace.m_3DEtiquette.Display(false);
                
            }

            if (subspace != this)
            {

                // A visible sibling fades out; every child of every other sibling gets Hide
                // whatever its state, and Hide copes with spaces already hidden.
                if (subspace.m_IsVisible == true)
                {
                    subspace.Hide();
                }

                // On fait disparaitre les espaces enfants de l'espace cousin
                foreach (GraniliaSpace grandchild in subspace.m_DirectSubspaces)
                {   
                    grandchild.Hide();
                }
            }
        }
    }

    public bool Contains(GraniliaSpace graniliaSpace)
    {
        bool found = false;
        // The scan covers the whole array without stopping early; since m_Subspaces holds this
        // space too, Contains(this) is true.
        foreach (GraniliaSpace subspace in m_Subspaces)
        {
            if(graniliaSpace == subspace)
            {
                found = true;
            }
        }

        return found;
    }

    public void Next(bool direction)
    {
        // Moves the focus to the interactive sibling after this space (true) or before it (false).
        FindFollowingInteractiveSpace(direction).Zoom();
    }

    public GraniliaSpace FindFollowingInteractiveSpace(bool direction)
    {
        
        // Stays 0 when this space is not among the interactive siblings, so the first one is
        // returned.
        int follower = 0;

        List<GraniliaSpace> interactiveSpaces = new List<GraniliaSpace>();

        // Requires a parent and at least one interactive sibling, with siblings taken in transform
        // order.
        foreach (GraniliaSpace subspace in m_ParentSpace.m_DirectSubspaces)
        {
            if(subspace.m_IsInteractive == true)
            {
                interactiveSpaces.Add(subspace);
            }
        }

        // Wraps around: with interactive siblings A, B and C and this space being C, true gives A
        // and false gives B.
        for (int i = 0; i < interactiveSpaces.Count; i++)
        {
            if(interactiveSpaces[i] == this)
            {
                if(direction == true)
                {
                    if ((i + 1) == interactiveSpaces.Count)
                    {
                        follower = 0;
                    }
                    else
                    {
                        follower = i+1;
                    }
                }
                else
                {
                    if ((i -1) < 0)
                    {
                        follower = interactiveSpaces.Count - 1;
                    }
                    else
                    {
                        follower = i -1;
                    }
                }
                
            }
        }

        return interactiveSpaces[follower];

    }
}
