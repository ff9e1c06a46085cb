/*
 * Slides a UI panel down from twice the screen height to EndPos whenever it is enabled, resetting
 * it on disable.
 */
using UnityEngine;

public class SlideInScript : MonoBehaviour {

	private Vector2 StartPos;
	public Vector2 EndPos = new Vector2(-50, 168);
	private RectTransform rTransform;
	
	void OnEnable() {
		if (rTransform == null) rTransform = GetComponent<RectTransform>();
		StartPos = new Vector2(rTransform.anchoredPosition.x, Screen.height * 2);
		rTransform.anchoredPosition = StartPos;
	}
	
	void Update () {
		if (rTransform.anchoredPosition != EndPos) {
			// Each frame covers a fifth of the remaining gap: y 1000 toward 168 becomes 833.6.
			float y = Mathf.Lerp(rTransform.anchoredPosition.y, EndPos.y, 0.2f);
			rTransform.anchoredPosition = new Vector2(EndPos.x, y);
		}
	}
	
	void OnDisable() { 
		rTransform.anchoredPosition = StartPos;
	}
}
