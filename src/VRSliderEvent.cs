/*
 * Turns a gaze click on a seek bar into a video seek. When the interactive item reports a click
 * while gazed at, a ray from the camera's centre finds where the bar was hit, that point's x
 * becomes a fraction of the video duration, VideoController's media handler seeks there and
 * OnChange fires. Each frame the Animator's IsExpanded flag follows the gaze.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class VRSliderEvent : MonoBehaviour
{
    public event Action OnChange;


    [SerializeField] float min = 220f;
    [SerializeField] float max = 840f;

    public bool IsOver
    {
        get
        {
            // False until Start has fetched the interactive item.
            return intItem != null? intItem.IsOver: false ;
        }
    }

    public Transform startPosition;
    public Transform endPosition;


    private Slider slider;
    private float value;


    private VRStandardAssets.Utils.VRInteractiveItem intItem;
    private VRStandardAssets.Menu.MenuButton mBtn;
    private Animator animator;


    // Use this for initialization
    void Start()
    {
        slider = GetComponent<Slider>();
        intItem = GetComponent<VRStandardAssets.Utils.VRInteractiveItem>();
        mBtn = GetComponent<VRStandardAssets.Menu.MenuButton>();
        animator = GetComponent<Animator>();
        intItem.OnClick += HandleOnTrigger; 

    }

    void Update()
    {

        animator.SetBool("IsExpanded",IsOver);

    }

    void HandleOnTrigger()
    {
        if(!intItem.IsOver)
            return;
       
         OnBeginDragHandler();
        
      
    }

    void OnBeginDragHandler()
    {
        GetValueT();



    }

    private void GetValue()
    {
        float durationMs = VideoController.Instance.mediaHandler.GetDurationInMs();

        Vector3 screenPoint = Camera.main.WorldToScreenPoint(transform.position);
        Debug.Log(screenPoint);
        float ratio =  1f - ((screenPoint.x - min)/(max - min));

        value = durationMs * ratio;
        VideoController.Instance.mediaHandler.SeekTo((int)value);

    }

    void GetValueT()
    {
        Ray ray = new Ray(Camera.main.transform.position,Camera.main.transform.forward);
        RaycastHit raycastHit;
        Vector3 hitPoint = Vector3.zero;

        // Only hits within 32 units count; a miss neither seeks nor raises OnChange.
        if(Physics.Raycast(ray,out raycastHit,32f))
        {
            hitPoint = raycastHit.point;

            Debug.Log(hitPoint);
            float durationMs = VideoController.Instance.mediaHandler.GetDurationInMs();
            // Inverted fraction along the marker span: a hit at the start marker's x seeks to the
            // full duration, one at the end marker's x to zero, and one midway to half.
            float pos = 1f - ((hitPoint.x - startPosition.position.x)/(endPosition.position.x - startPosition.position.x));
            value = durationMs * pos;
            VideoController.Instance.mediaHandler.SeekTo((int)value);

            if(OnChange != null)
                OnChange();
            
        }

       

    }
}
