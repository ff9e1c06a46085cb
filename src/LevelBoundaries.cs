/*
 * Builds a closed rectangular edge collider around the level at start, sized from the room grid
 * held by RoomPlacement.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelBoundaries : MonoBehaviour {
	private Room[,] rooms;
	private EdgeCollider2D col;
	private List<Vector2> newVertices = new List<Vector2> ();
	// Use this for initialization
	void Start () {
		rooms = GameObject.Find ("LevelGenerator").GetComponent<RoomPlacement> ().rooms;
		col = GetComponent<EdgeCollider2D> ();

		// Rooms measure 19.2 by 11.52 units, and the outline repeats its first point to close. For
		// example, 3×2 rooms give corners (0,-11.52) and (57.6,11.52).
		newVertices.Add (new Vector2 (0, -11.52f));
		newVertices.Add (new Vector2 (rooms.GetLength (0) * 19.2f, -11.52f));
		newVertices.Add (new Vector2 (rooms.GetLength (0) * 19.2f, (rooms.GetLength (1) - 1) * 11.52f));
		newVertices.Add (new Vector2 (0, (rooms.GetLength (1) - 1) * 11.52f));
		newVertices.Add (new Vector2 (0, -11.52f));
		col.points = newVertices.ToArray ();
	}

	// Update is called once per frame
	void Update () {
	}
}
