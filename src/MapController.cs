/*
 * Builds the level on Awake: MapCreator produces a grid of cell types, and each wall, obstacle and
 * crown cell becomes an instance of a randomly chosen prefab at its integer coordinates, parented
 * under this object. A ring of hidden walls is then placed one cell outside the grid. The map
 * array stays in use afterwards as the tile grid other scripts read and update, such as Obstacle
 * marking a dug cell as floor. Start then frames the camera on the grid.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapController : MonoBehaviour
{

    public static MapController instance;

    public MapType[,] map;
    public Vector2Int mapSize;

    [SerializeField] private BaseSprite[] _floorPrefabs;
    [SerializeField] private BaseSprite[] _wallPrefabs;
    [SerializeField] private BaseSprite[] _obstaclePrefabs;
    [SerializeField] private BaseSprite _crownPrefab;

    public List<Wall> walls;
    public List<Obstacle> obstacles;

    public Vector2Int GetRandomMapPosition()
    {
        return new Vector2Int(Random.Range(0, mapSize.x), Random.Range(0, mapSize.y));
    }

    private void Awake()
    {
        instance = this;
        // Building in Awake has the map and mapSize ready before other components' Start methods
        // run, such as GameController placing actors at corners.
        map = MapCreator.Create(mapSize);

        InstantiateMap();
        
    }

    private void Start()
    {
        // Tiles sit at integer positions 0 to size-1, so (size-1)/2 is the grid center in x.
        Camera.main.transform.position = new Vector3((mapSize.x-1) / 2f, (mapSize.y + .25f) / 2f, -10);
        // The width term is half of (x+2) times 9/16, so the map plus its border fits horizontally
        // on a 16:9 screen, and the height term fits y+2 rows. Example 15 by 11: max(4.78, 6.5)
        // gives 6.5.
        Camera.main.orthographicSize = Mathf.Max((mapSize.x + 2) / 16f * 4.5f, (mapSize.y + 2) / 2f);
    }

    private void InstantiateMap()
    {
        for (int i = 0; i < mapSize.x; i++)
        {
            for (int j = 0; j < mapSize.y; j++)
            {
                BaseSprite bs = null;

                switch (map[i, j])
                {
                    case MapType.Wall:
                        bs = Instantiate(RandomFromArray(_wallPrefabs));
                        walls.Add(bs as Wall);
                        break;
                    case MapType.Obstacle:
                        bs = Instantiate(RandomFromArray(_obstaclePrefabs));
                        obstacles.Add(bs as Obstacle);
                        break;
                    case MapType.Crown:
                        bs = Instantiate(_crownPrefab);
                        break;
                }

                if (bs != null)
                {
                    bs.name = $"{map[i, j].ToString()}({i},{j})";
                    bs.transform.position = new Vector3(i, j, 0);
                    bs.transform.parent = transform;
                }

                // After the crown is spawned its cell is recorded as floor, so the grid keeps only
                // walls, obstacles and floor.
                if (map[i, j] == MapType.Crown)
                {
                    map[i, j] = MapType.Floor;
                }
            }
        }

        CreateWalls();
    }

    public bool IsOutOfBounds(Vector3Int pos)
    {
        if (pos.x < 0 || pos.x >= mapSize.x)
            return true;

        if (pos.y < 0 || pos.y >= mapSize.y)
            return true;

        return false;
    }

    private void CreateWalls()
    {

        // The top and bottom rows run from -1 to the width inclusive, covering the corners; the
        // side columns then fill only rows 0 to height-1. A 15 by 11 map gets 34 plus 22, so 56
        // border walls.
        for (int i = -1; i <= map.GetLength(0); i++)
        {
            var wall1 = Instantiate(RandomFromArray(_wallPrefabs));
            wall1.transform.position = new Vector3(i, -1, 0);
            var wall2 = Instantiate(RandomFromArray(_wallPrefabs));
            wall2.transform.position = new Vector3(i, map.GetLength(1), 0);
            wall1.transform.parent = transform;
            wall2.transform.parent = transform;
            // Only the sprite is disabled, so border walls stay in the scene and in the walls list
            // while not drawn.
            wall1.sprite.enabled = false;
            wall2.sprite.enabled = false;

            walls.Add(wall1 as Wall);
            walls.Add(wall2 as Wall);
        }

        for (int i = 0; i < map.GetLength(1); i++)
        {
            var wall1 = Instantiate(RandomFromArray(_wallPrefabs));
            wall1.transform.position = new Vector3(-1, i, 0);
            var wall2 = Instantiate(RandomFromArray(_wallPrefabs));
            wall2.transform.position = new Vector3(map.GetLength(0), i, 0);
            wall1.transform.parent = transform;
            wall2.transform.parent = transform;
            walls.Add(wall1 as Wall);
            walls.Add(wall2 as Wall);
            wall1.sprite.enabled = false;
            wall2.sprite.enabled = false;
        }
    }

    private BaseSprite RandomFromArray(BaseSprite[] array)
    {
        return array[Random.Range(0, array.Length)];
    }
    
}
