using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads another scene for the player scene's scripts, reached through Instance.
/// </summary>
public class SceneNavigator : MonoBehaviour
{
    public static SceneNavigator Instance;

    void Awake()
    {
        Instance = this;
    }

    public void LoadScene(string name)
    {
        SceneManager.LoadScene(name);
    }
}
