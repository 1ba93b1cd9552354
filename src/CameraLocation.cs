using UnityEngine;

/// <summary>
/// A camera emplacement placed in the scene: its own transform is the camera's pose, the target
/// location is the point looked at, and the distances bound the zoom once there.
/// </summary>
public class CameraLocation : MonoBehaviour
{
    public Transform m_CameraTargetLocation;
    public float m_MinDistance = 0.3f;
    public float m_MaxDistance = 4f;
}
