/*
 * Each frame, sets this object's toggle to match the saved tooltip setting.
 */
using UnityEngine;
using UnityEngine.UI;

public class TooltipToggle : MonoBehaviour {
	
	private Toggle toggle;
	
	// Use this for initialization
	void Start () {
		toggle = GetComponent<Toggle>();
	}
	
	void Update () {
		if (toggle != null) {
			toggle.isOn = Game.current.ShowTooltips;
		}
	}
}
