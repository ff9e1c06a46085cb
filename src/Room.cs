/*
 * One room of the level as tiles, Tiles[x][y] with y up: 1 is open, anything else solid.
 */
public class Room {

	public int[][] Tiles;
}
