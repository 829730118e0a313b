using UnityEngine;

/// <summary>
/// Level editor mode manager; only registers itself.
/// </summary>
public class JHEditorModeManager : MonoBehaviour
{
    private void Awake()
    {
        Singleton.Instance.EditorModeManager = this;
    }
}
