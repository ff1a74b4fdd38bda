using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

/// <summary>
/// 地图瓦片表 - 下标即格子类型: 0 边界, 1 空地, 2 已种植
/// </summary>
[CreateAssetMenu(fileName = "Map_Tile_List_SO", menuName = "Game/Map/Tile_List")]
public class Map_Tile_List_SO : ScriptableObject
{
    public List<TileBase> data_List = new List<TileBase>();
}
