using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene-wide singleton fading the parts that face the camera, from the facing value of their
/// DotProduct, each material capped by the alpha it was made with.
/// </summary>
public class TransparencyManager : MonoBehaviour
{
    public static TransparencyManager instance;

    // Valeurs de DotProduct.m_DotProduct : pièce transparente, puis début du fondu
    public float m_FullTransparencyDotProduct = 0f;
    public float m_StartTransparencyDotProduct = 0.5f;

    public Dictionary<Material, float> m_Material_Dictionnary = new Dictionary<Material, float>();

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            DestroyImmediate(this.gameObject);
            Debug.LogError("Multiple TransparencyManagers Found");
        }
    }

    void Start()
    {
        // Le facteur de chaque matériau est l'alpha avec lequel il a été fait
        foreach (DotProduct dotProduct in FindObjectsOfType<DotProduct>())
        {
            foreach (Material material in dotProduct.m_Renderer.materials)
            {
                m_Material_Dictionnary[material] = material.color.a;
            }
        }
    }

    public void UpdateOpacity(DotProduct dotProduct)
    {
        foreach (Material material in dotProduct.m_Renderer.materials)
        {
            float alpha = Mathf.InverseLerp(m_FullTransparencyDotProduct, m_StartTransparencyDotProduct, dotProduct.m_DotProduct) * m_Material_Dictionnary[material];

            if (alpha < 1)
            {
                SetupMaterialWithBlendMode(material, "Fade");
            }
            else
            {
                SetupMaterialWithBlendMode(material, "Opaque");
            }

            material.color = new Color(material.color.r, material.color.g, material.color.b, alpha);
        }
    }

    /// <summary>
    /// The two modes as the standard shader reads them: blend factors (One 1, Zero 0, SrcAlpha 5,
    /// OneMinusSrcAlpha 10), depth writing, the alpha-blend keyword and the render queue.
    /// </summary>
    public void SetupMaterialWithBlendMode(Material material, string blendMode)
    {
        if (blendMode == "Opaque")
        {
            material.SetInt("_SrcBlend", 1);
            material.SetInt("_DstBlend", 0);
            material.SetInt("_ZWrite", 1);
            material.DisableKeyword("_ALPHABLEND_ON");
            material.renderQueue = -1;
        }
        else if (blendMode == "Fade")
        {
            material.SetInt("_SrcBlend", 5);
            material.SetInt("_DstBlend", 10);
            material.SetInt("_ZWrite", 0);
            material.EnableKeyword("_ALPHABLEND_ON");
            material.renderQueue = 3000;
        }
    }
}
