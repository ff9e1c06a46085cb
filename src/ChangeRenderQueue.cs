using UnityEngine;

public class ChangeRenderQueue : MonoBehaviour {

	private Material material;
	public int AddRenderQueue = 1;
	void Start () {
		material = GetComponent<UnityEngine.UI.Text>().material;
	}
	
	// Update is called once per frame
	void Update () {
		material.renderQueue += AddRenderQueue;
	}
}
