/*
 * Builds the level from a freshly randomised grid of room ids. Each cell spawns its prefab 50
 * units apart on X and Z, and the player is moved to the grid centre.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;

public class DungeonGenerator : MonoBehaviour
{
    public const int typesOfRoomsCount = 1;

    public GameObject[] roomPrefabs = new GameObject[5];
    public GameObject player;

    public System.Random rand = new System.Random();

    void CreateRoom(int x, int y, int roomId)
    {
        var prefab = roomPrefabs[roomId];
        Instantiate(prefab, new Vector3(x * 50, 0, y * 50), prefab.transform.rotation);
    }

    public void CreateDungeon(int[,] map)
    {
        // Offsets the player by half the grid extent. For a 5x5 grid that is (4*25, 4*25) = (100,
        // 100), which is the position of room (2,2).
        player.transform.Translate((map.GetLength(0)-1) * 25, 0, (map.GetLength(1)-1)*25);
        for (int i = 0; i < map.GetLength(0); i++)
        {
            for (int j = 0; j < map.GetLength(1); j++)
            {
                CreateRoom(i, j, map[i, j]);
            }
        }
    }

    void Start()
    {
        // After level 5 the level wraps to 1 and the stage advances.
        if (PlayerMove.level > 5)
        {
            PlayerMove.level = 1;
            PlayerMove.stage++;
        }
        maps.RandomMap0001();
        CreateDungeon(maps.map0001);
    }
}
