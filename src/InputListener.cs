using UnityEngine;
using UnityEngine.SceneManagement;
using RenderHeads.Media.AVProVideo;

/// <summary>
/// Cancel leaves for the menu, while a released Fire1 shows the auto-fading overlay again and
/// restarts its countdown.
/// </summary>
public class InputListener : MonoBehaviour
{

    [SerializeField]
    private AutoFade target;

    [SerializeField]
    private MediaPlayer player;


    // Update is called once per frame
    void Update()
    {
        // GetButton is true every frame while Cancel is held, so LoadScene may be requested more
        // than once.
        if (Input.GetButton("Cancel"))//escape key & the android button on the remote qualifies as this
        {
            GoToMenu();
        }
        else if (Input.GetButtonUp("Fire1"))
        {

            target.Refresh();
        }
    }

    public void GoToMenu()
    {
        SceneManager.LoadScene("Menu");
    }

}
