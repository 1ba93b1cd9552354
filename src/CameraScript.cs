/*
 * Inspector-set data only: a TransparencyManager reference and an integer camera index.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour
{
    public TransparencyManager m_TransparencyManager;
    public int m_CameraRef;
}
