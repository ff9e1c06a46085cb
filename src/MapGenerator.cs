/*
 * Turns RoomPlacement's room grid into a textured tile mesh and a matching collision mesh at
 * start. GenTerrain copies each room's tile values into a global block grid and texture map.
 * BuildMesh then emits one quad per cell and, for solid cells, collider walls on the sides that
 * face empty cells or the grid edge. UpdateMesh hands both meshes to Unity and clears the build
 * lists, so these three must run in that order.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapGenerator : MonoBehaviour {
	public List <Vector3> newVertices = new List<Vector3> ();
	public List <int> newTriangles = new List<int>();
	public List <int> newColTriangles = new List<int>();
	public List <Vector2> newUV = new List<Vector2>();
	public byte[,] blocks;
	public Vector2[,] map;
	public Vector2[][] level;
	public List <Vector3> colVertices = new List<Vector3>();
	public List <int> colTriangles = new List<int>();
	private Mesh mesh;
	private MeshCollider col;
	/// <summary>
	/// The texture atlas is 4×4, so each cell spans 0.25 in UV.
	/// </summary>
	private float tUnit = 0.25f;
	private int squareCount;
	private int colCount;
	/// <summary>
	/// Filled in Start so that tiles[i,u] = (i,u), giving atlas coordinates by index.
	/// </summary>
	private Vector2[,] tiles = new Vector2[4,4];
	private RoomPlacement roomPlacement;
	private int roomsToTilesX = 20;
	private int roomsToTilesY = 11;
	// Use this for initialization
	void Start () {
		
		for (int i = 0; i < tiles.GetLength (0); i++) {
			for (int u = 0; u < tiles.GetLength (1); u++) {
				tiles [i, u] = new Vector2 (i, u);
			}
		}


		roomPlacement = GetComponent<RoomPlacement>();
		mesh = GetComponent<MeshFilter> ().mesh;
		col = GetComponent<MeshCollider> ();
		GenTerrain ();
		BuildMesh ();
		UpdateMesh ();
	}

	// Update is called once per frame
	void Update () {
	}
	/// <summary>
	/// Vertices are assigned before triangles so the triangle indices refer to existing vertices.
	/// The counters and lists are then reset so a later build starts again from index 0.
	/// </summary>
	void UpdateMesh(){
		mesh.Clear ();
		mesh.vertices = newVertices.ToArray ();
		mesh.triangles = newTriangles.ToArray ();
		mesh.uv = newUV.ToArray ();
		mesh.Optimize ();
		mesh.RecalculateNormals ();

		Mesh mesh2 = new Mesh ();
		mesh2.vertices = colVertices.ToArray();
		mesh2.triangles = colTriangles.ToArray();
		col.sharedMesh = mesh2;

		squareCount = 0;
		newVertices.Clear ();
		newTriangles.Clear ();
		newUV.Clear ();
		colVertices.Clear ();
		colTriangles.Clear ();
		colCount = 0;
	}

	/// <summary>
	/// Adds a unit quad whose top-left corner is (x,y), extending down to y-1. Indices are offset
	/// by squareCount*4, so triangles (0,1,3) and (1,2,3) use only this quad's four vertices. UVs
	/// select an atlas cell: texture (2,0) maps to u 0.5–0.75 and v 0–0.25.
	/// </summary>
	void GenSquare(int x, int y, Vector2 texture){
		newVertices.Add (new Vector3 (x, y, 0));
		newVertices.Add (new Vector3 (x + 1, y, 0));
		newVertices.Add (new Vector3 (x + 1, y - 1, 0));
		newVertices.Add (new Vector3 (x, y - 1, 0));

		newTriangles.Add(squareCount*4);
		newTriangles.Add (squareCount*4+1);
		newTriangles.Add (squareCount*4+3);
		newTriangles.Add (squareCount*4+1);
		newTriangles.Add (squareCount*4+2);
		newTriangles.Add (squareCount*4+3);

		newUV.Add (new Vector2 (tUnit*texture.x, tUnit*texture.y + tUnit));
		newUV.Add (new Vector2 (tUnit*texture.x + tUnit, tUnit*texture.y + tUnit));
		newUV.Add (new Vector2 (tUnit*texture.x + tUnit, texture.y*tUnit));
		newUV.Add (new Vector2 (tUnit*texture.x , texture.y*tUnit));
		squareCount++;
	}

	void GenTerrain(){
		// The grid is fixed at 80×44 cells, which is 4×4 rooms of 20×11 tiles; tile (3,5) of room
		// (1,2) lands in cell (23,27).
		blocks = new byte[roomsToTilesX*4,roomsToTilesY*4];
		map = new Vector2[roomsToTilesX*4,roomsToTilesY*4];
		Room[,] rooms = roomPlacement.rooms;
		for (int i = 0; i < rooms.GetLength (0); i++) {
			for (int u = 0; u < rooms.GetLength (1); u++) {
				for (int t = 0; t < rooms[i,u].Tiles.Length; t++) {
					for (int o = 0; o < rooms[i,u].Tiles[t].Length; o++) {
						// Tile value 1 becomes an empty block (0) with texture (3,0); any other
						// value becomes solid (2) with texture (2,0).
						if (rooms[i,u].Tiles [t] [o] == 1) {
							map [t+i*roomsToTilesX, o+u*roomsToTilesY] = new Vector2 (3, 0);
							blocks [t+i*roomsToTilesX, o+u*roomsToTilesY] = 0;
						} else {
							map [t+i*roomsToTilesX, o+u*roomsToTilesY] = new Vector2 (2, 0);
							blocks [t+i*roomsToTilesX, o+u*roomsToTilesY] = 2;
						}

					}
				}
			}
		}
			
	}

	void BuildMesh(){
		for (int x = 0; x < blocks.GetLength(0); x++) {
			for (int y = 0; y < blocks.GetLength (1); y++) {
				// Every cell gets a visible quad, but only non-empty cells get collider faces.
				if (blocks [x, y] != 0)
					GenCollider (x, y);
				GenSquare (x, y, tiles [(int)map [x, y].x, (int)map [x, y].y]);
			}
		}
	}

	/// <summary>
	/// For a solid cell, adds a wall quad spanning z 0 to 1 on each side whose neighbour is empty,
	/// so faces between two solid cells are skipped. Each face increments colCount so
	/// ColliderTriangles indexes its own four vertices.
	/// </summary>
	void GenCollider(int x, int y){
		 if (Block (x, y + 1) == 0) {
			colVertices.Add (new Vector3 (x, y,  1));
			colVertices.Add (new Vector3 (x + 1, y, 1));
         	colVertices.Add (new Vector3 (x + 1, y, 0));
			colVertices.Add (new Vector3 (x, y,  0));
			ColliderTriangles ();
			colCount++;
		} 
		if (Block (x, y - 1) == 0) {
			colVertices.Add (new Vector3 (x, y - 1, 0));
			colVertices.Add (new Vector3 (x + 1, y - 1, 0));
			colVertices.Add (new Vector3 (x + 1, y - 1, 1));
			colVertices.Add (new Vector3 (x, y - 1, 1));
			ColliderTriangles ();
			colCount++;
		}

		if (Block (x - 1, y) == 0) {
			colVertices.Add (new Vector3 (x, y,  1));
			colVertices.Add (new Vector3 (x, y - 1, 1));
			colVertices.Add (new Vector3 (x, y - 1,  0));
			colVertices.Add (new Vector3 (x, y,  0));
			ColliderTriangles ();
			colCount++;
		}

		if (Block (x + 1, y) == 0) {

			colVertices.Add (new Vector3 (x + 1, y, 0));
			colVertices.Add (new Vector3 (x + 1, y, 1));
			colVertices.Add (new Vector3 (x + 1, y - 1, 1));
			colVertices.Add (new Vector3 (x + 1, y - 1, 0));
			ColliderTriangles ();
			colCount++;
		}
	}

	void ColliderTriangles(){
		colTriangles.Add (colCount*4);
		colTriangles.Add (colCount*4+1);
		colTriangles.Add (colCount*4+3);
		colTriangles.Add (colCount*4+1);
		colTriangles.Add (colCount*4+2);
		colTriangles.Add (colCount*4+3);
	}

	byte Block(int x, int y){
		// Cells one step outside the grid count as empty, so solid border cells get walls; those
		// are the only out-of-range indices GenCollider asks for.
		if (x == -1 || x == blocks.GetLength (0) || y == -1 || y == blocks.GetLength (1)) {
			return 0;
		} else {
			return blocks [x, y];
		}
	}

	/// <summary>
	/// Returns (PerlinNoise(x/scale, y/scale)*mag)^exp truncated to an int; for example, noise 0.5
	/// with mag 10 and exp 2 gives 25.
	/// </summary>
	int Noise(int x, int y, float scale, float mag, float exp){
		return (int)(Mathf.Pow (Mathf.PerlinNoise (x / scale, y / scale) * mag, exp));
	}
}
