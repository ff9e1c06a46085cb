/*
 * Makes a slider shake and flash once it is full. On the frame the value first reaches the
 * maximum, it stores the current rotation, shows child 4 and sets the Flash animator bool. Any
 * value below the maximum hides the sign, clears the bool and restores the stored rotation, which
 * is zero until the first fill.
 */
using UnityEngine;

public class GaugeFilledIndicator : MonoBehaviour {

    private UnityEngine.UI.Slider mySlider;
    private Transform myTransform;
    private Vector3 baseAngles;
    private bool play;
    private GameObject fSign;
    private Animator theAnim;
	void Start () {
        mySlider = GetComponent<UnityEngine.UI.Slider>();
        myTransform = transform;
        fSign = myTransform.GetChild(4).gameObject;
        theAnim = myTransform.GetChild(1).GetChild(0).GetComponent<Animator>();
	}
	
	void Update () {
	    if(mySlider.value == mySlider.maxValue && !play)
        {
            baseAngles = myTransform.eulerAngles;
            play = true;
            fSign.SetActive(true);
            theAnim.SetBool("Flash", true);
        }
        else if(mySlider.value != mySlider.maxValue)
        {
            play = false;
            fSign.SetActive(false);
            theAnim.SetBool("Flash", false);
        }

        if(play)
        {
            // The integer Random.Range gives -2, -1 or 0. After the 0.4 lerp, the z angle
            // therefore sits 0.8, 0.4 or 0 degrees below the stored angle, picked anew each frame.
            float val = Mathf.LerpAngle(baseAngles.z, baseAngles.z + Random.Range(-2, 1), 0.4f);
            myTransform.eulerAngles = new Vector3(myTransform.eulerAngles.x, myTransform.eulerAngles.y, val);
        }
        else
            myTransform.eulerAngles = baseAngles;
	}
}
