using UnityEngine;

public class SmokeDustScript : MonoBehaviour {
    public Sprite[] Sprites;
    private SpriteRenderer spriteRenderer;
	// Use this for initialization
	void Start () {
        spriteRenderer = GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
