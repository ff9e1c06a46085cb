/*
 * Spawns enemies from a shared pool of 250 inactive instances while the player is within a
 * horizontal band around the spawner. In that band it activates one pooled enemy at the spawner's
 * position every SpawnTime seconds.
 */
using UnityEngine;

public class SpawnerScript : MonoBehaviour {

    public float SpawnTime = (0.3f);
    public float SpawnDistY = 11.52f;
    public float SpawnDistX = 25.6f;
    public Transform enemyPrefab;
    private Transform player;
    private Transform myTransform;
    /// <summary>
    /// Static, so all spawners share one pool; the first spawner to start fills it, and later ones
    /// only refill slots that have become null.
    /// </summary>
    public static Transform[] enemies = new Transform[250];

    private float spawnTimer;


	// Use this for initialization
	void Start () 
    {

        player = GameObject.Find("player").transform;
        myTransform = transform;
        spawnTimer = SpawnTime;

        for (int i = 0; i < enemies.Length; i++)
        {
            if (enemies[i] == null)
            {
                enemies[i] = Instantiate(enemyPrefab);
                enemies[i].gameObject.SetActive(false);
            }
        }

	}
	
	// Update is called once per frame
	void Update () 
    {
        if (player != null)
        {
            float distX, distY;

            distX = Mathf.Abs(player.position.x - myTransform.position.x);
            distY = Mathf.Abs(player.position.y - myTransform.position.y);

            // The player must be between half and all of SpawnDistX away horizontally and within
            // half of SpawnDistY vertically; with the defaults, that is 12.8 to 25.6 units across
            // and less than 5.76 up or down.
            if (distX < SpawnDistX && distY < SpawnDistY / 2f && distX > SpawnDistX / 2f)
            {
                Spawn();
            }
        }
	}

    void Spawn()
    {
        // The timer only counts down while the player is in range; if no inactive enemy is found
        // it stays at zero, so the next frame tries again.
        if (spawnTimer > 0)
        {
            spawnTimer -= Time.deltaTime;
        }
        else
        {
            for (int i = 0; i < enemies.Length; i++)
            {
                if (enemies[i] != null && !enemies[i].gameObject.activeInHierarchy)
                {
                    enemies[i].position = myTransform.position;
                    enemies[i].gameObject.SetActive(true);
                    spawnTimer = SpawnTime;
                    return;
                }
            }
        }
    }

}
