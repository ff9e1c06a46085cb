using UnityEngine;

public class ClipboardScript : MonoBehaviour {
	// Use this for initialization
	void Start () {
        float scale = Screen.height/720f;
        if(scale > 1)
            scale = 1;
        transform.localScale = new Vector2(scale,scale);
        scale *= scale;
        if(scale == 1)
            scale = Screen.height/720f;
        transform.localPosition = new Vector2(transform.localPosition.x, scale*-250);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
