/*
 * Static 8 by 8 grids shared by the game: piece objects, square objects and the int board the AI
 * searches.
 */
using UnityEngine;

public class Board
{
    public static int width = 8;
    public static int height = 8;

    public static GameObject[,] tiles = new GameObject[width, height];
    public static GameObject[,] boardTiles = new GameObject[width, height];
    public static int[,] boardIA = new int[width, height];
}
