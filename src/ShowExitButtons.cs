/*
 * Each frame fades in the one exit button whose rotation is closest to the camera's heading and
 * fades all others out.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShowExitButtons : MonoBehaviour {

    public GameObject Cam;
    public List<CanvasGroup> exitButtons;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        Quaternion CamRot = Cam.transform.rotation;

        // Pitch is zeroed so looking up or down does not change which button counts as closest.
        Quaternion ForwardRot = Quaternion.Euler(0,CamRot.eulerAngles.y,CamRot.eulerAngles.z);

        float closestAngle = 99999;
        int closestButton = 999;
        for (int i = 0; i < exitButtons.Count; i++)
        {
            CanvasGroup Btn = exitButtons[i];
            float angle = Quaternion.Angle(Btn.transform.rotation, ForwardRot);

            if(angle < closestAngle)
            {
                closestAngle = angle;
                closestButton = i;
            }
        }

        for (int i = 0; i < exitButtons.Count; i++)
        {
            CanvasGroup Btn = exitButtons[i];
            if(i == closestButton)
            {
                // At 60 fps each frame shifts alpha by 0.05, so a full fade takes about a third of
                // a second.
                Btn.alpha += Time.deltaTime * 3f; 
            }
            else
            {
                Btn.alpha -= Time.deltaTime * 3f; 
            }
        }
        
       }
}
