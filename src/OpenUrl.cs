/*
 * Opens the link set on this component with Application.OpenURL when OpenLink is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpenUrl : MonoBehaviour
{
    public string link;

    
    public void OpenLink()
    {
        Application.OpenURL(link);
    }
}
