/*
 * Holds settings and state shared by the map generators: size, noise seed and step, water
 * threshold, the noise grid map_Data and a per-cell type dictionary; the serializable classes pair
 * a tile or prefab with a weight.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

[System.Serializable]
public class Map_Tile_Data
{
    public TileBase tile;
    public int index;
    public int weight;
}

[System.Serializable]
public class Map_Item_Spawn_Data
{
    public GameObject item;
    public int weight;
}

public class Map_Generator_Base : MonoBehaviour
{
    [SerializeField]
    protected int seed;
    protected float[,] map_Data;
    public Vector2Int Map_Size => new Vector2Int(width, height);

    public Vector3 Map_Offset => map_Offset;

    /// <summary>
    /// With the default offset and a 300x300 map this is (149.5, 0, 149.5).
    /// </summary>
    public Vector3 Map_Offset_Final => -map_Offset + new Vector3(width / 2f, 0, height / 2f);

    [SerializeField]
    protected int width = 300;
    [SerializeField]
    protected int height = 300;

    [Range(0.0f, 1.0f)]
    [SerializeField]
    protected float map_Water_Weight = 0.5f;

    [SerializeField]
    protected Vector3 map_Offset = new Vector3(0.5f, 0, 0.5f);
    [SerializeField]
    protected bool map_Seed_Random = true;

    [Range(0.0f, 1.0f)]
    [SerializeField]
    protected float lacunarity = 0.5f;

    [SerializeField]
    protected int del_Separate_Tile_Count = 1;

    protected Dictionary<Vector3Int, int> map_Tile_Data = new Dictionary<Vector3Int, int>();
}
