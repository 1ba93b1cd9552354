/*
 * Measures how far an object faces along the camera's view, each frame while its space is visible.
 * It asks TransparencyManager to recompute opacity only on frames where that value changes.
 */
using UnityEngine;
using UnityEngine.Assertions;

public class DotProduct : MonoBehaviour
{
    public GameObject m_Camera;
    public float m_DotProduct;
    private float m_PreviousDotProduct;
    public GraniliaSpace m_GraniliaSpace;
    public Renderer m_Renderer;

    private void Awake()
    {
        m_Renderer = GetComponent<Renderer>();
        // Seeded from the serialized value, so the first visible frame reports only a real
        // difference.
        m_PreviousDotProduct = m_DotProduct;
    }

    private void Update()
    {
        if(m_GraniliaSpace.m_IsVisible == true)
        {
            // The dot product of two unit vectors ranges from -1 to 1: 1 when the object faces the
            // camera's way, 0 when perpendicular.
            m_DotProduct = Vector3.Dot(m_Camera.transform.forward.normalized, transform.forward.normalized);
            
            if (m_PreviousDotProduct != m_DotProduct)
            {
                m_PreviousDotProduct = m_DotProduct;
                TransparencyManager.instance.UpdateOpacity(this);
            }
        }        
        
    }
}
