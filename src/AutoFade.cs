/*
 * Shows this object and a linked dependency, then hides both after three seconds; calling Refresh
 * again cancels the pending hide, so the countdown restarts from zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AutoFade : MonoBehaviour {


    private const float SECONDS_BEFORE_FADE = 3f;

    [SerializeField]
    GameObject dependency;

    void Start()
    {
        
    }

    public void Refresh(){
        gameObject.SetActive(true);
        dependency.SetActive(true);
        StopAllCoroutines();
        StartCoroutine(Fade());
    }

    IEnumerator Fade(){
        yield return new WaitForSeconds(SECONDS_BEFORE_FADE);
        gameObject.SetActive(false);
        dependency.SetActive(false);
    }
}
