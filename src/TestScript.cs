/*
 * Debug keys for a scene with a Player-tagged object: P drops a pickup on the player, L spawns a
 * zombie up to two units left of and two units above the player, and R reloads the level once the
 * player is gone.
 */
using UnityEngine;

public class TestScript : MonoBehaviour {

    public Transform PlayerPrefab;
    public Transform zombiePrefab;
    public Transform Pickup;
    private Transform player;
    

	// Use this for initialization
	void Start ()
    {
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
	}
	
	// Update is called once per frame
	void Update ()
    {
	    if (Input.GetKeyDown(KeyCode.P) && player != null)
        {
            Instantiate(Pickup, player.position, Quaternion.identity);
        }

        if (player == null && Input.GetKeyDown(KeyCode.R))
        {
            Application.LoadLevel(Application.loadedLevel);
        }

        // Random.Range with integer arguments excludes the maximum, so Random.Range(0,1) always
        // returns 0 and this condition never blocks.
        if (Input.GetKeyDown(KeyCode.L) && Random.Range(0,1) == 0 && player != null)
        {
            Instantiate(zombiePrefab, new Vector3(player.position.x + (-1 * Random.Range(0.5f, 2.0f)),player.position.y + 2f, 0), Quaternion.identity);
        }
	}
}
