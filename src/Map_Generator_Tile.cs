/*
 * Generates the same eroded, rescaled Perlin ground/water grid for a Tilemap setup and keeps
 * map_Tile_Data, which marks every in-map cell as Map_Mgr.tile_Free. Tryget_Tile, TrySet_Map_Tile
 * and Get_Map_Tile_Type convert a world position with grid.WorldToCell and act only through that
 * dictionary, so they need Gen_Map to have run. Set_Map_Bound_Tile paints a border ring outside
 * the map, and C_Set_Map_Bound sizes the bound object and then builds its NavMesh.
 */
using System.Collections;
using System.Collections.Generic;
using Unity.AI.Navigation;
using UnityEngine;
using UnityEngine.Tilemaps;

public class Map_Generator_Tile : Map_Generator_Base
{
    [SerializeField]
    int bound_Tile_Width = 5;
    [SerializeField]
    private Grid grid;
    public Grid Grid => grid;

    [SerializeField]
    private List<Tilemap>  list_Map;

    [SerializeField]
    private GameObject map_Ground_Bound;

    [SerializeField]
    private Map_Tile_List_SO map_Tile_List_SO;
    public List<TileBase> List_Map_Tile => map_Tile_List_SO.data_List;

    [SerializeField]
    private List<Map_Item_Spawn_Data> map_Item_Spawn_Data_List;


    void Set_Map_Bound_Tile()
    {
        // Scans a rectangle bound_Tile_Width cells larger on every side and paints only the cells
        // outside the map: width 300 and border 5 give x from -5 to 304.
        for (int x = -bound_Tile_Width; x < width + bound_Tile_Width; x++)
        {
            for (int y = -bound_Tile_Width; y < height + bound_Tile_Width; y++)
            {
                if (!In_Map_Range(x,y))
                {
                    // The border uses the first tilemap and the first tile in the list asset.
                    list_Map[0].SetTile(new Vector3Int(x, y), List_Map_Tile[0]);

                }
            }
        }
    }

    

    public void Gen_Map(Vector2Int size)
    {
        width = size.x;
        height = size.y;
        Gen_Map();
    }

    /// <summary>
    /// 맵 생성
    /// </summary>
    void Gen_Map()
    {
        // A Grid on this object replaces the serialized one.
        if(TryGetComponent<Grid>(out Grid gr))
        {
            grid = gr;
        }

        map_Item_Spawn_Data_List.Sort((Map_Item_Spawn_Data data1, Map_Item_Spawn_Data data2)
            => data1.weight.CompareTo(data2.weight));
        Gen_Map_Tile();
    }

    void Del_Map()
    {
        foreach(Tilemap map in list_Map)
        {
            map.ClearAllTiles();
        }
        map_Tile_Data.Clear();
    }

    #region 맵 타일 생성

    /// <summary>
    /// 맵 생성
    /// </summary>
    void Gen_Map_Data()
    {
        if (map_Seed_Random)
        {
            seed = Time.time.GetHashCode();
        }

        Random.InitState(seed);

        map_Data = new float[width, height];
        // A fresh dictionary each run means its keys are exactly the cells (0..width-1,
        // 0..height-1) with z 0.
        map_Tile_Data = new Dictionary<Vector3Int, int>();

        float offset = Random.Range(-10000, 10000);
        float minValue = float.MaxValue;
        float maxValue = float.MinValue;

        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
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

                // Every in-map cell starts free, water included; erosion later changes map_Data
                // but not these entries.
                map_Tile_Data[new Vector3Int(x, y, 0)] = Map_Mgr.tile_Free;
            }
        }

        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                map_Data[x, y] = Mathf.InverseLerp(minValue, maxValue, map_Data[x, y]);
            }
        }
    }

    #endregion

    public bool Tryget_Tile(Vector3 pos, out Vector3Int Grid_Pos)
    {
        // Grid_Pos is set even on failure; only cells with z 0 inside the map are found.
        Grid_Pos = grid.WorldToCell(pos);

        if (map_Tile_Data.ContainsKey(Grid_Pos))
        {

            return true;
        }

        return false;
    }

    public bool TrySet_Map_Tile(Vector3 pos,out Vector3Int Grid_Pos, TileBase tile, int type)
    {
        Grid_Pos = grid.WorldToCell(pos);

        

        if (map_Tile_Data.ContainsKey(Grid_Pos))
        {
            // Only cells inside the map can be painted, so the tile and its stored type stay in
            // step.
            list_Map[0].SetTile(Grid_Pos, tile);
            map_Tile_Data[Grid_Pos] = type;

            return true;
        }

        return false;
    }

    public int Get_Map_Tile_Type(Vector3 pos)
    {
        Vector3Int Grid_Pos = grid.WorldToCell(pos);

        // The indexer throws KeyNotFoundException for a cell outside the map; Tryget_Tile checks
        // first.
        return map_Tile_Data[Grid_Pos];
    }

    /// <summary>
    /// 외딴 타일 제거
    /// </summary>
    bool Del_Map_Tile_Separate()
    {
        bool del = false;

        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                // A ground cell with at most one orthogonal ground neighbour becomes water; later
                // cells in the pass see the change.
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

        // Range is checked first, so edge cells never index outside map_Data and off-map
        // neighbours count as water.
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

    /// <summary>
    /// The eight-way count adds the diagonals, so it ranges 0 to 8.
    /// </summary>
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

        if (In_Map_Range(x - 1, y - 1) && In_Map_Ground(x - 1, y - 1))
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

        // Data must exist before erosion, which reads and writes map_Data.
        Gen_Map_Data();

        // Stops early after a pass that removes nothing; a count of 0 skips erosion.
        for (int i = 0; i < del_Separate_Tile_Count; i++)
        {
            if (!Del_Map_Tile_Separate())
            {
                break;
            }
        }
    }

    IEnumerator C_Set_Map_Bound()
    {
        // The bound object spans the map and is centred on it: width 300 puts it at local x 150.
        map_Ground_Bound.transform.localScale = new Vector3(width, 1, height);
        map_Ground_Bound.transform.localPosition = new Vector3(width / 2f, map_Ground_Bound.transform.localPosition.y, height / 2f);

        // The NavMesh build runs on the next frame, after the resize.
        yield return null;
        Set_AI_Mesh();
    }

    public void Set_AI_Mesh()
    {
        Debug.Log("set_al");
        // Without a bound object or a NavMeshSurface on it, nothing is built.
        if(!map_Ground_Bound)
        {
            return;
        }

        Debug.Log("set_al_2");

        if(map_Ground_Bound.TryGetComponent<NavMeshSurface>(out NavMeshSurface n))
        {
            n.BuildNavMesh();
        }
    }

    public bool In_Map_Range(int x, int y)
    {
        return x >= 0 && x < width && y >= 0 && y < height;
    }

    public bool In_Map_Ground(int x, int y)
    {
        return (map_Data[x, y] > map_Water_Weight);
    }
}
