using UnityEngine;

public class MenuLightsLoop : MonoBehaviour {

public int AnimNumber;
private Animator myAnim;
	// Use this for initialization
	void Start () {
		myAnim = GetComponent<Animator>();
		if(myAnim.GetInteger("AnimNumber") != AnimNumber)
			myAnim.SetInteger("AnimNumber" , AnimNumber);
			
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
