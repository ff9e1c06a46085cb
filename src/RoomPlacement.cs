/*
 * Lays out the level's rooms in Awake, before MapGenerator, LevelBoundaries and EnemyGen read them
 * in Start: a 4 by 4 grid of 20 by 11-tile rooms, each open with a solid bottom row.
 */
using UnityEngine;

public class RoomPlacement : MonoBehaviour {

	public Room[,] rooms;

	int roomsX = 4;
	int roomsY = 4;
	int tilesX = 20;
	int tilesY = 11;

	void Awake () {
		rooms = new Room[roomsX, roomsY];
		for (int i = 0; i < roomsX; i++) {
			for (int u = 0; u < roomsY; u++) {
				Room room = new Room();
				room.Tiles = new int[tilesX][];
				for (int x = 0; x < tilesX; x++) {
					room.Tiles[x] = new int[tilesY];
					for (int y = 1; y < tilesY; y++)
						room.Tiles[x][y] = 1;
				}
				rooms[i, u] = room;
			}
		}
	}
}
