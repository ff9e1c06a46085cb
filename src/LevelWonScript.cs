/*
 * Fills the level-won screen with the time taken and the best time. UpdateTimes reads the time
 * since the level loaded and stores it as the new best when it beats the saved one or no best
 * exists. It then writes both labels and returns whether a new record was set.
 */
using UnityEngine;

public class LevelWonScript : MonoBehaviour {
    public Transform WonTime;
    public Transform RecordTime;
    private float wonTime;
    private UnityEngine.UI.Text WonTimeText;
    private UnityEngine.UI.Text RecordTimeText;
	// Use this for initialization
	void Start () {
        if(WonTimeText == null)
        {
            WonTimeText = WonTime.GetComponent<UnityEngine.UI.Text>();
        }
        if(RecordTimeText == null)
        {
            RecordTimeText = RecordTime.GetComponent<UnityEngine.UI.Text>();
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public bool UpdateTimes()
    {
        bool val = false;

        wonTime = Time.timeSinceLevelLoad;

        if(Game.current.levelTimes.Length > Application.loadedLevel-1)
        {
            // A saved 0 means no record yet. Example: a saved 12.5 and a win in 10.2 stores 10.2
            // and returns true, while a win in 13.0 keeps 12.5 and returns false.
            if(Game.current.levelTimes[Application.loadedLevel-1] > wonTime || Game.current.levelTimes[Application.loadedLevel-1] == 0)
            {
                val = true;
                Game.current.levelTimes[Application.loadedLevel-1] = wonTime;
            }
        }
        // Repeating the lookups here lets UpdateTimes work even if it is called before Start has
        // cached the labels.
        if(WonTimeText == null)
        {
            WonTimeText = WonTime.GetComponent<UnityEngine.UI.Text>();
        }
        if(RecordTimeText == null)
        {
            RecordTimeText = RecordTime.GetComponent<UnityEngine.UI.Text>();
        }
        
        WonTimeText.text = "Time: " + wonTime.ToString("0.00");
        RecordTimeText.text = "Best: " + Game.current.levelTimes[Application.loadedLevel-1].ToString("0.00");
        return val;
    }
}
