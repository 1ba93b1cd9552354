using UnityEngine;

/// <summary>
/// Sends the orbital camera to the emplacement under the pointer.
/// </summary>
public class CameraPositionControler : MonoBehaviour
{
    public OrbitalCamera m_OrbitalCamera;

    // Un rayon depuis la caméra : si l'objet touché porte un emplacement, la caméra y glisse
    public void GoToNewCameraEmplacement(Camera camera, Transform target)
    {
        Ray ray = camera.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit))
        {
            CameraLocation location = hit.transform.GetComponent<CameraLocation>();

            if (location)
            {
                m_OrbitalCamera.AnimateCamera(location);
            }
        }
    }
}
