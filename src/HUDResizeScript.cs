/*
 * Scales a HUD element once at start by screen height relative to 720 pixels. It also moves left-
 * or right-anchored elements so that their gap to the top edge, and for right anchors the gap to
 * the right edge, scales by the same factor.
 */
using UnityEngine;

public class HUDResizeScript : MonoBehaviour {

    private RectTransform myTransform;
	// Use this for initialization
	void Start () 
    {
        myTransform = GetComponent<RectTransform>();
        float scale = Screen.height/720f;
        transform.localScale = new Vector2(scale* transform.localScale.x, scale* transform.localScale.y);
        // Example: a height of 540 gives a scale of 0.75, and y gains 0.25*540 = 135, so a point
        // 100 below the top ends 75 below it. Elements with other anchors keep their position.
        if(myTransform.anchorMin.x == 0 && myTransform.anchorMax.x == 0)
            transform.position = new Vector2(transform.position.x*scale, transform.position.y * scale + (1-scale) * Screen.height);
        else if(myTransform.anchorMin.x == 1 && myTransform.anchorMax.x == 1)
            transform.position = new Vector2(transform.position.x*scale + (1-scale) * Screen.width, transform.position.y * scale + (1-scale) * Screen.height);
            
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
