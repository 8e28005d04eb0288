/*
 * Checks connectivity at start and every ten seconds, storing the result in the static
 * NetworkAvailable flag and showing the warning object whenever it is false. The platform's
 * reachability report is a cheap first filter: with no local-area or carrier route the check fails
 * at once, otherwise a real web request decides, since a route can exist without working internet.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NetworkTester : MonoBehaviour
{
    private const bool allowCarrierDataNetwork = false;
    public GameObject WifiWarning;
    private bool internetPossiblyAvailable;

    //better static in this case to not have to instantiate this class thru out the application.
    [HideInInspector]
    public static bool NetworkAvailable;


    public static NetworkTester Instance;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        Test();
        // InvokeRepeating finds the method by its name string, so renaming Test would stop the
        // ten-second repeat.
        InvokeRepeating("Test", 10f, 10f);
    }

    public void ShowWarning()
    {
        WifiWarning.SetActive(true);
    }

    public void HideWarning()
    {
        WifiWarning.SetActive(false);
    }

    public void Test()
    {
        switch (Application.internetReachability)
        {
            case NetworkReachability.ReachableViaLocalAreaNetwork:
                internetPossiblyAvailable = true;
                break;
            case NetworkReachability.ReachableViaCarrierDataNetwork:
                internetPossiblyAvailable = true;
                break;
            default:
                internetPossiblyAvailable = false;
                break;
        }
        if (!internetPossiblyAvailable)
        {
            NetworkAvailable = false;
            ShowWarning();
            return;
        }

        string url = "https://www.google.com/";

        StartCoroutine(Request(url));
    }

    IEnumerator Request(string url)
    {
        WWW www = new WWW(url);
        // Yielding the WWW suspends the coroutine until the download finishes or fails.
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            // Internet Available. 
            NetworkAvailable = true;
            HideWarning();
        }
        else
        {
            //No Internet Available.
            NetworkAvailable = false;
            ShowWarning();
        }
        www.Dispose();
    }
}
