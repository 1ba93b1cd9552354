using UnityEngine;

public class MyExampleScript : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Public so a UI click event can call it; it only logs.
    /// </summary>
    public void OnClick()
    {
        Debug.Log("L'étiquette a été cliquée");
    }

}
