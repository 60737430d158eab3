using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Button handler that loads either a scene or a web resource, chosen in the Inspector.
/// </summary>
public class OnClickLoadSomething : MonoBehaviour
{
    // This enum lets you choose what type of load is performed in the Unity Inspector.
    public enum ResourceTypeOption : byte
    {
        Scene,
        Web
    }
    public ResourceTypeOption ResourceTypeToLoad;

    // This string is where you specify what you want to load when an OnClick() event is triggered
    public string ResourceToLoad;

    // These public functions are what you will set your OnClick() event to
    // This one starts a load of a Scene or Web Resource
    public void OnClick()
    {
        // Scene loads ResourceToLoad by scene name. Web opens it as a URL. Any other value does
        // nothing.
        switch (ResourceTypeToLoad)
        {
            case (ResourceTypeOption.Scene):
                SceneManager.LoadScene(ResourceToLoad);
                break;
            case (ResourceTypeOption.Web):
                Application.OpenURL(ResourceToLoad);
                break;
            default:
                break;
        }
    }
}
