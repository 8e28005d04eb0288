/*
 * On every frame the Cancel button is held, activates one object, deactivates another and resets
 * the main camera's rotation to identity.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BackListener : MonoBehaviour {

    [SerializeField]
    private GameObject enableObject;

    [SerializeField]
    private GameObject disableObject;


    void Update()
    {
        if (Input.GetButton("Cancel"))
        {
            enableObject.SetActive(true);
            disableObject.SetActive(false);
            Camera.main.transform.rotation = Quaternion.identity;
        }
    }

 

}
