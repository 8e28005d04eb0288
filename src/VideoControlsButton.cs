/*
 * Wraps a gaze-interactive UI element: a click from its VRInteractiveItem is passed on as
 * ButtonSelected only while gazed at, and each frame the background and icon colours ease toward
 * hover colours or back to those captured at Start.
 */
using UnityEngine;
using UnityEngine.UI;
using VRStandardAssets.Menu;
using VRStandardAssets.Utils;

public class VideoControlsButton : MonoBehaviour
{
    public event System.Action ButtonSelected;

    public bool IsOver
    {
        get
        {
            // False until Start has fetched the interactive item.
            return intItem != null ? intItem.IsOver : false;
        }
    }
    
    [Header("Background")]
    public Image background;
    public Color BGHoverColor;
    
    [Header("Icon / Text")]
    public MaskableGraphic Inside;
    public Color InsideHoverColor;

    [HideInInspector]
    public MenuButton mBtn;

    VRInteractiveItem intItem;

    private Color initialBgColor;
    private Color initialInsideColor;
    private float transitionRate;

    // Use this for initialization
    void Start ()
    {
        intItem = GetComponent<VRInteractiveItem>();

        initialBgColor = background.color;
        initialInsideColor = Inside.color;
        intItem.OnClick += SelectBtn;
    }

    void HandleOnButtonSelected(MenuButton obj)
    {
        SelectBtn();   
    }

    public void SelectBtn()
    {
        if(intItem.IsOver && ButtonSelected != null){
            ButtonSelected();
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        // At 60 fps the factor is about 0.12, closing that share of the remaining colour gap each
        // frame, so a change is over 90% done within a third of a second.
        transitionRate = Time.deltaTime * 7f;

        Color bgColor = intItem.IsOver ? BGHoverColor : initialBgColor;
        background.color = Color.Lerp(background.color,bgColor,transitionRate);

        Color insideColor = intItem.IsOver ? InsideHoverColor : initialInsideColor;
        Inside.color = Color.Lerp(Inside.color,insideColor,transitionRate);
    }
}
