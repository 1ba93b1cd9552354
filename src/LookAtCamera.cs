using UnityEngine;
using UnityEngine.UI;

public class LookAtCamera : MonoBehaviour
{
    public Transform m_camera;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    void FixedUpdate()
    {
        // Points the forward axis away from the camera, which is the orientation that keeps
        // world-space UI readable.
        transform.rotation = Quaternion.LookRotation(transform.position - m_camera.position);
    }
}
