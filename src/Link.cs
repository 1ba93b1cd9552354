using UnityEngine;
using UnityEngine.UI;

public class Link : MonoBehaviour
{
    public string m_url;
    public bool m_mailto;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Open()
    {
        if(m_mailto)
        {
            // With m_mailto set, m_url holds only the address and the scheme is added here.
            Application.OpenURL("mailto:"+m_url);
        }
        else
        {
            Application.OpenURL(m_url);
        }
        
    }
}
