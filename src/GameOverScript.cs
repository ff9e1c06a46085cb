/*
 * Shows the best saved time for the current level on the game-over screen, or "No Record" when
 * none is stored.
 */
using UnityEngine;

public class GameOverScript : MonoBehaviour {
	// Use this for initialization

    public Transform RecordTime;
    private UnityEngine.UI.Text RecordTimeText;
    void Start () {
        if(RecordTimeText == null)
        {
            RecordTimeText = RecordTime.GetComponent<UnityEngine.UI.Text>();
        }
        if(Game.current != null)
        {
            // Scene index n reads slot n-1, and a stored 0 counts as no record.
            if(Game.current.levelTimes[Application.loadedLevel-1] != 0)
            {
                RecordTimeText.text = "Best: " + Game.current.levelTimes[Application.loadedLevel-1].ToString("0.00");
            }
            else
            {
                RecordTimeText.text = "No Record";
            }
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
