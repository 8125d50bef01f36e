/*
 * Generates a random grid of cell types: floor at the four corners, a crown at the center, fixed
 * walls on every cell with both coordinates odd, and an 80 percent chance of an obstacle
 * everywhere else.
 */
using UnityEngine;

public class MapCreator
{
    public static MapType[,] Create(int m, int n)
    {
        MapType[,] map = new MapType[m, n];

        for(int i=0; i<m; i++)
        {
            for (int j = 0; j < n; j++)
            {
                // take care of the corners
                if ((i == 0 && (j == 0 || j == n - 1))
                    || (i == m - 1 && (j == 0 || j == n - 1)))
                {
                    // Corners stay clear because GameController spawns players there.
                    map[i, j] = MapType.Floor;
                }
                // take care of the crown
                else if(i == m / 2 && j == n / 2)
                {
                    // The crown test comes before the wall test, so a center with odd coordinates,
                    // such as (7,5) on a 15 by 11 map, gets the crown rather than a wall.
                    map[i, j] = MapType.Crown;
                }
                // take care of walls
                else if(i % 2 != 0 && j%2 != 0)
                {
                    map[i, j] = MapType.Wall;
                }
                // take care of random obstacles
                else
                {
                    if(Random.value < .8f)
                        map[i, j] = MapType.Obstacle;
                    else
                        map[i, j] = MapType.Floor;
                }
            }
        }

        return map;
    }

    public static MapType[,] Create(Vector2Int v2)
    {
        return Create(v2.x, v2.y);
    }

}
