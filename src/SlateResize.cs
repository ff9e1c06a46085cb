using UnityEngine;

public class SlateResize : MonoBehaviour {

	// Resize UI slates on Init to at least 1x to support higher screen reesolutions.
	
	// Use this for initialization
	void Start () {
		float ratio = (Screen.height / 720.0f);
		if(ratio < 1)
			ratio = 1;
		transform.localScale = new Vector2(ratio * transform.localScale.x, ratio * transform.localScale.y);
		SlideInScript slide = GetComponent<SlideInScript>();
		if (slide != null){
			slide.EndPos = new Vector2(slide.EndPos.x * ratio, slide.EndPos.y * ratio);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
