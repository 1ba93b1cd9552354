/*
 * Drives a label made of a rectangle, a target marker and a line joining them, which fades in and
 * out as one unit. Start hides it: canvas alpha 0, a transparent line, and the GameObject
 * deactivated. Display starts FadeAnimation only when the requested state differs from
 * m_IsVisible, and the fade sets that flag only when it ends. In play mode, Update turns both
 * parts to m_LookAt's rotation and resizes them and the line each frame. In the editor, Update
 * instead sets the line's end points. OnClick forwards clicks to the OnEvent listeners.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;

/// <summary>
/// Update also runs in the editor, which is why it branches on Application.isPlaying.
/// </summary>
[ExecuteInEditMode]
public class Etiquette : MonoBehaviour
{

    public Transform m_LookAt;     //devrait etre la tete        : le centre de l etiquette 
    public Transform m_Rectangle;  //                            : le rectangle
    public Transform m_Target;     //                            : la target      

    public LineRenderer m_LineRenderer;

    static float RectScaleFactor = 0.05f;
    static float TargetScaleFactor = 0.05f;
    static float lineScaleFactor = 0.005f;


    /// <summary>
    /// Serializable so listeners for OnEvent can be assigned in the Inspector.
    /// </summary>
    [System.Serializable]
    public class MyEventType : UnityEvent
    {

    }

    public MyEventType OnEvent;

    Coroutine m_FadeCoroutine;
    /// <summary>
    /// Keeps its old value for the whole of a fade and changes only on the fade's last step.
    /// </summary>
    bool m_IsVisible;

    Coroutine m_TranslateCoroutine;

    float m_AnimDuration = 0.5f;


    // Use this for initialization
    void Start()
    {

        // A CanvasGroup must be on the same GameObject; its alpha fades the rectangle's UI.
        CanvasGroup canvasGroup = gameObject.GetComponent<CanvasGroup>();
        canvasGroup.alpha = 0;
        m_IsVisible = false;

        Color color = new Color(1, 1, 1, 0);
        m_LineRenderer.startColor = color;
        m_LineRenderer.endColor = color;

        // While inactive the label gets no Update calls.
        gameObject.SetActive(false);


    }


    // Update is called once per frame
    void Update()
    {
        if (Application.isPlaying) UpdatePlayMode();
        else UpdateEditMode();
    }


    void UpdatePlayMode()
    {

        // Align rotation of etiquette to face the camera - on the Target..

        m_Target.rotation = m_LookAt.rotation;
        m_Rectangle.rotation = m_LookAt.rotation;



        //Scale them according to their distance from the camera..

        float D1 = (Vector3.Distance(m_Rectangle.position, m_LookAt.position));
        float D2 = (Vector3.Distance(m_Target.position, m_LookAt.position));
        // Line width uses the mean of both distances, for example (10 + 20) / 2 = 15, times 0.005
        // = 0.075.
        float D3 = (D1 + D2) * 0.5f;


        float ras = D1 * RectScaleFactor;
        float ts = D2 * TargetScaleFactor;
        float ls = D3 * lineScaleFactor;

        // Target scale grows with distance from m_LookAt: at distance 10 it is 10 × 0.05 = 0.5.
        m_Target.transform.localScale = Vector3.one * ts;

        // Rectangle size ignores distance and follows the orbital camera's orthographic size, for
        // example factor 0.01 × size 5 = 0.05.
        m_Rectangle.transform.localScale = Vector3.one * GameManager.instance.m_EtiquetteScaleFactor * GameManager.instance.m_OrbitalCamera.m_Camera.orthographicSize;


        m_LineRenderer.startWidth = ls;
        m_LineRenderer.endWidth = ls;


    }

    void UpdateEditMode()
    {

        // In the editor these references may still be unassigned, so the line is only updated once
        // all three exist.
        if (m_Target != null && m_LineRenderer != null && m_Rectangle != null)
        {
            m_LineRenderer.SetPosition(0, m_Rectangle.localPosition);
            m_LineRenderer.SetPosition(1, m_Target.localPosition - m_LineRenderer.transform.localPosition);
        }
    }

    // Callback for the click event of the etiquette
    public void OnClick()
    {
        Debug.Log("On click Etiquette");
        OnEvent.Invoke();
    }

    public void Display(bool shown)
    {

        // Same as shown != m_IsVisible, so asking for the current state does nothing.
        if ((shown && !m_IsVisible) || (!shown && m_IsVisible))
            m_FadeCoroutine = StartCoroutine(FadeAnimation(shown));
    }

    private IEnumerator FadeAnimation(bool shown)
    {
        float timer = 0;
        CanvasGroup canvasGroup = this.gameObject.GetComponent<CanvasGroup>();

        while (timer <= m_AnimDuration)
        {
            
            // Runs from 0 up to about 1: with duration 0.5, at timer 0.25 alpha is 0.5. The line
            // stays white and its alpha tracks the canvas.
            float progression = timer / m_AnimDuration;

            if (shown && !this.m_IsVisible)
            {
                canvasGroup.alpha = progression;

                Color color = new Color(1, 1, 1, progression);
                m_LineRenderer.startColor = color;
                m_LineRenderer.endColor = color;
            }
            else if (!shown && m_IsVisible)
            {
                canvasGroup.alpha = 1 - progression;

                Color color = new Color(1, 1, 1, 1 - progression);
                m_LineRenderer.startColor = color;
                m_LineRenderer.endColor = color;
            }

            timer += Time.deltaTime;
            yield return null;
        }


        // The loop usually stops just short of progression 1, so the final values are set exactly
        // here.
        if (shown && !this.m_IsVisible)
        {
            canvasGroup.alpha = 1;
            this.m_IsVisible = true;

            Color color = new Color(1, 1, 1, 1);
            m_LineRenderer.startColor = color;
            m_LineRenderer.endColor = color;
        }
        else if (!shown && m_IsVisible)
        {
            canvasGroup.alpha = 0;
            this.m_IsVisible = false;

            Color color = new Color(1, 1, 1, 0);
            m_LineRenderer.startColor = color;
            m_LineRenderer.endColor = color;

            // Hiding ends by deactivating the object, which matches the state Start leaves it in.
            this.gameObject.SetActive(false);
        }


    }


    /// <summary>
    /// Moves the whole label from its current position to targetPos over GameManager's duration,
    /// eased by m_Curve at linear progress, and snaps to the end.
    /// </summary>
    private IEnumerator TranslateAnimation(Vector3 targetPos)
    {
        float timer = 0;
        Vector3 initialPos = this.gameObject.transform.position;
        
        while (timer <= GameManager.instance.m_AnimDuration)
        {
            float progression = timer / GameManager.instance.m_AnimDuration;
            this.gameObject.transform.position = Vector3.Lerp(initialPos, targetPos, GameManager.instance.m_Curve.Evaluate(progression));
            timer += Time.deltaTime;
            yield return null;
        }

        this.gameObject.transform.position = targetPos;

    }

}
