using UnityEngine;

/// <summary>
/// The diary on the desk; CursorBehaviour opens it with a click and closes it from the menu state.
/// </summary>
public class Diary : MonoBehaviour
{
    public static Diary instance;

    // Only an active diary opens.
    public bool isActive;
    public GameObject openView;

    void Awake()
    {
        instance = this;
    }

    public void setShowing(bool showing)
    {
        openView.SetActive(showing);
    }
}
