/*
 * GameManager adds this component to every active button at runtime. It swaps the cursor while the
 * pointer is over a button, and it raises GameManager.m_CustomCursor so the scene hover check
 * leaves that cursor alone.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CustomCursor : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    void Start()
    {
    }

    void Update()
    {
        

    }


    public void OnPointerEnter(PointerEventData eventData)
    {
        GameManager.instance.m_CustomCursor = true;

        GameManager.instance.m_PointerManager.OnMouseEnter();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        GameManager.instance.m_CustomCursor = false;
        GameManager.instance.m_PointerManager.OnMouseExit();
    }

    /// <summary>
    /// A click is handled like leaving: the flag is cleared and the default cursor comes back.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        GameManager.instance.m_CustomCursor = false;
        GameManager.instance.m_PointerManager.OnMouseExit();
    }


     
}
