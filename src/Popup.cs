using UnityEngine;
using UnityEngine.UI;

public class Popup : MonoBehaviour
{
    public Image m_Icon;
    public Text m_Title;
    public Text m_Content;

    public Image m_BorderColorContent;
    public Image m_BackgroundColorTitle;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Title background and content border both take the space's colour so the panel matches the
    /// selected space.
    /// </summary>
    public void Initialize(GraniliaSpace space)
    {
        m_Icon.sprite = space.m_Icon;
        m_Title.text = space.m_Title;
        m_Content.text = space.m_Content;
        m_BorderColorContent.color = space.m_Color;
        m_BackgroundColorTitle.color = space.m_Color;
    }
}
