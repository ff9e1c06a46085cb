/*
 * Scatters enemies over the level once at start. Each tile position with no collider under a tiny
 * raycast may spawn one enemy, chosen by a weighted roll, until a level-based cap is reached.
 */
using UnityEngine;

public class EnemyGen : MonoBehaviour {
	public Transform marker;
	public Transform[] Enemies = new Transform[2];
	public int level;
	private int maxEnemies;
	private int currentEnemies = 0;
	private Room[,] rooms;
	private int tilesInRoomX = 44;
	private int tilesInRoomY = 18;
	private float tileSize = 0.64f;
	bool[,] tiles;
	// Use this for initialization
	void Start () {
		// The cap grows with level: level 0 allows 140 enemies and level 2 allows 280.
		maxEnemies = (level+2)*70;
		rooms = GameObject.Find ("LevelGenerator").GetComponent<RoomPlacement> ().rooms;
		tiles = new bool[(rooms.GetLength (0)-1)*tilesInRoomX,rooms.GetLength (1)*tilesInRoomY];

		for (int i = 0; i < tiles.GetLength(0); i++) {
			for (int u = 0; u < tiles.GetLength (1); u++) {
				// Positions are offset one room right and one room down from the origin, then
				// scaled by tile size.
				Vector2 pos = new Vector2 ((i + tilesInRoomX ) * tileSize, (u-tilesInRoomY) * tileSize);
				if (maxEnemies > currentEnemies) {
					// A free tile spawns with a chance of about (maxEnemies+1)/(tiles.Length+1).
					if (Physics2D.Raycast (pos, Vector2.right, 0.01f).collider == null && Random.Range (0, tiles.Length+1) <= maxEnemies) {
							Instantiate(Enemies[rollEnemy()],new Vector3(pos.x-0.32f,pos.y,0),Quaternion.identity);
						currentEnemies++;
					}
				}
			}
		}
	}

	private int rollEnemy(){
		// A roll of 35–99 gives index 0 (65%), 20–34 gives index 1 (15%) and 0–19 gives index 2
		// (20%).
		int pickedRoll = Random.Range (0, 100);
		int pickedEnemy = 0;
		if (pickedRoll > 34) {
			pickedEnemy = 0;
		} else if (pickedRoll <= 34 && pickedRoll > 19) {
			pickedEnemy = 1;
		} else if (pickedRoll <= 19) {
			pickedEnemy = 2;
		}
		return pickedEnemy;
	}

	// Update is called once per frame
	void Update () {
	}
}
