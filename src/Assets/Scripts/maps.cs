/*
 * Produces the 5x5 room-id grid that DungeonGenerator builds. Ids 5 and 6 count as enemy rooms,
 * and the centre is always forced to id 4.
 */
using UnityEngine;
using System;

public class maps : MonoBehaviour
{
    /// <summary>
    /// Initial layout; RandomMap0001 replaces it with a new array.
    /// </summary>
    public static int[,] map0001 = new int[5, 5] {  {4, 0, 3, 0, 4 },
                                                    {0, 3, 2, 3, 0 },
                                                    {3, 2, 1, 2, 3 },
                                                    {0, 3, 2, 3, 0 },
                                                    {4, 0, 3, 0, 4 }
                                                    };
    public static int x = 0, y = 0, enemies = 0;

    public static void GenerateEnemies(int maxEnemiesCount)
    {
        enemies = 0;
        map0001 = new int[5, 5];
        System.Random random = new System.Random();
        x = 0;
        y = 0;
        // Passes repeat until the count reaches the limit. Cells holding 5 are kept and the others
        // are rolled again. Every roll of 5 or 6 adds to enemies and is never subtracted. After
        // the limit is reached, the remaining cells of that pass roll only 0–4.
        while (enemies < maxEnemiesCount)
        {
            x = 0;
            while (x < 5)
            {
                y = 0;
                while (y < 5)
                {
                    if (map0001[x, y] != 5)
                    {
                        if(enemies < maxEnemiesCount)
                        { 
                            map0001[x, y] = random.Next(0, 7);
                        }
                        else
                        {
                            map0001[x, y] = random.Next(0, 5);
                        }
                        if (map0001[x, y] >= 5)
                        {
                            enemies++;
                        }
                    }
                    y++;
                }
                x++;
            }
        }
    }

    public static void RandomMap0001()
    {
        // The enemy limit is drawn from 1 to 9.
        GenerateEnemies(new System.Random().Next(1, 10));
        // An enemy rolled at the centre is moved to corner (4,4), overwriting that corner's room.
        if (map0001[2, 2] >= 5)
        {
            map0001[4, 4] = map0001[2, 2];
        }
        map0001[2, 2] = 4;
    }
}
