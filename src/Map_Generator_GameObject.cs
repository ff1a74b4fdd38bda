/*
 * Builds a ground/water map from Perlin noise and turns it into GameObjects. Gen_Map fills
 * map_Data with noise rescaled to 0..1, then repeatedly turns isolated ground cells into water.
 * Gen_Map_Tile clears old children, reruns Gen_Map, places a ground or water prefab per cell under
 * map_Ground and rolls weighted items on interior ground.
 */
using System.Collections.Generic;
using UnityEngine;

public class Map_Generator_GameObject : Map_Generator_Base
{

    [SerializeField]
    private GameObject map_Ground;
    [SerializeField]
    private GameObject map_Item;
    [SerializeField]
    private List<Map_Item_Spawn_Data> map_Item_Spawn_Data_List;


    [SerializeField]
    private GameObject map_Tile_Ground;
    [SerializeField]
    private GameObject map_Tile_Water;

    public void Gen_Map(Vector2Int size)
    {
        width = size.x;
        height = size.y;
        Gen_Map();
    }

    void Gen_Map()
    {
        // Ascending weights set the order the cumulative roll in Gen_Map_Tile walks.
        map_Item_Spawn_Data_List.Sort((Map_Item_Spawn_Data data1, Map_Item_Spawn_Data data2)
            => data1.weight.CompareTo(data2.weight));
        Gen_Map_Data();

        // Erosion can isolate new cells, so it repeats up to del_Separate_Tile_Count passes,
        // stopping after a pass that removes nothing.
        for (int i = 0; i < del_Separate_Tile_Count; i++)
        {
            if (!Del_Separate_Tile())
            {
                break;
            }
        }
    }

    void Del_Map()
    {
        Utilities.Get_Childrens_Component<Transform>(map_Ground, true);
        Utilities.Get_Childrens_Component<Transform>(map_Item, true);
    }


    void Gen_Map_Data()
    {
        if (map_Seed_Random)
        {
            // Random mode overwrites the serialized seed with one derived from the current game
            // time.
            seed = Time.time.GetHashCode();
        }

        Random.InitState(seed);

        map_Data = new float[width, height];


        // Integer Random.Range gives -10000 to 9999; one offset shifts both axes to a random
        // region of the noise field.
        float offset = Random.Range(-10000, 10000);
        float minValue = float.MaxValue;
        float maxValue = float.MinValue;

        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                // lacunarity is the sample step: at 0.5, neighbouring cells are half a noise unit
                // apart.
                float noise = Mathf.PerlinNoise(x * lacunarity + offset, y * lacunarity + offset);
                map_Data[x, y] = noise;
                if (noise < minValue)
                {
                    minValue = noise;
                }

                if (noise > maxValue)
                {
                    maxValue = noise;
                }
            }
        }

        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                // Rescales to 0..1: with min 0.2 and max 0.8, a sample of 0.5 becomes 0.5; equal
                // min and max give 0, so all water.
                map_Data[x, y] = Mathf.InverseLerp(minValue, maxValue, map_Data[x, y]);
            }
        }
    }

    bool Del_Separate_Tile()
    {
        bool del = false;

        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                // Ground with at most one orthogonal ground neighbour becomes water, in place, so
                // later cells in the pass see it.
                if (In_Map_Ground(x, y) && Get_NeighborsGround_Count_Four(x, y) <= 1)
                {
                    map_Data[x, y] = 0;
                    del = true;
                }
            }
        }

        return del;
    }

    int Get_NeighborsGround_Count_Four(int x, int y)
    {
        int count = 0;

        // Range is checked first so edge cells never index outside map_Data; off-map counts as
        // water.
        if (In_Map_Range(x, y + 1) && In_Map_Ground(x, y + 1))
        {
            count++;
        }

        if (In_Map_Range(x, y - 1) && In_Map_Ground(x, y - 1))
        {
            count++;
        }

        if (In_Map_Range(x - 1, y) && In_Map_Ground(x - 1, y))
        {
            count++;
        }

        if (In_Map_Range(x + 1, y) && In_Map_Ground(x + 1, y))
        {
            count++;
        }

        return count;
    }

    int Get_NeighborsGround_Count_Eight(int x, int y)
    {
        int count = 0;

        if (In_Map_Range(x, y + 1) && In_Map_Ground(x, y + 1))
        {
            count++;
        }

        if (In_Map_Range(x, y - 1) && In_Map_Ground(x, y - 1))
        {
            count++;
        }

        if (In_Map_Range(x - 1, y) && In_Map_Ground(x - 1, y))
        {
            count++;
        }

        if (In_Map_Range(x + 1, y) && In_Map_Ground(x + 1, y))
        {
            count++;
        }

        if (In_Map_Range(x - 1, y + 1) && In_Map_Ground(x - 1, y + 1))
        {
            count++;
        }

        if (In_Map_Range(x + 1, y + 1) && In_Map_Ground(x + 1, y + 1))
        {
            count++;
        }

        if (In_Map_Range(x - 1, y - 1) && In_Map_Ground(x- 1, y - 1))
        {
            count++;
        }

        if (In_Map_Range(x + 1, y - 1) && In_Map_Ground(x + 1, y - 1))
        {
            count++;
        }

        return count;
    }

    void Gen_Map_Tile()
    {
        Debug.Log("setmap");
        Del_Map();
        Gen_Map();
        
        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                // Adds (x, 0, y) to each prefab's local position, so noise y becomes world z.
                Instantiate((In_Map_Ground(x, y)) ? map_Tile_Ground : map_Tile_Water, map_Ground.transform).transform.localPosition
                    += new Vector3Int(x, 0, y);
            }
        }

        // A 300x300 map moves the parent to (-150, 0, -150), centring it on the origin.
        map_Ground.transform.position = new Vector3(-width / 2f, 0, -height / 2f);


        int spawn_Data_Weight_Max = 0;

        for (int i = 0; i < map_Item_Spawn_Data_List.Count; i++)
        {
            spawn_Data_Weight_Max += map_Item_Spawn_Data_List[i].weight;
        }

        for (int x = 0; x < width; x++)
        {
            for (int y =0;y<height; y++)
            {
                // Needing all eight neighbours as ground rules out every edge cell.
                if(In_Map_Ground(x, y) && Get_NeighborsGround_Count_Eight(x,y) == 8)
                {
                    // The int overload rolls 0 to the total inclusive: weights 1 and 3 give total
                    // 4; roll 0 picks the first, 1 to 3 the second, 4 spawns nothing.
                    float spawn_Data_Weight_Current = Random.Range(0, spawn_Data_Weight_Max + 1);
                    float n = 0;

                    for (int i = 0; i < map_Item_Spawn_Data_List.Count; i++)
                    {
                        n += map_Item_Spawn_Data_List[i].weight;
                        if (spawn_Data_Weight_Current < n)
                        {
                            // A null prefab makes that entry an empty slot.
                            if (!map_Item_Spawn_Data_List[i].item)
                            {
                                break;
                            }

                            // Set in world space on its tile, which sits at the cell from the moved
                            // parent; y = 1 lifts it above the tiles.
                            Instantiate(map_Item_Spawn_Data_List[i].item, map_Ground.transform).transform.position
                                = new Vector3Int(x, 1, y) + map_Ground.transform.position;
                            break;
                        }
                    }
                }
            }
        }
    }

    public bool In_Map_Range(int x, int y)
    {
        return x >= 0 && x < width && y >= 0 && y < height;
    }

    public bool In_Map_Ground(int x, int y)
    {
        // Threshold test on the rescaled noise; map_Data must exist and indices must already be in
        // range.
        return (map_Data[x, y] > map_Water_Weight);
    }
}
