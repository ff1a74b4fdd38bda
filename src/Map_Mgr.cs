/*
 * Regenerates the tile map on each Game_Start event, rebakes navigation and moves the planting
 * preview away. Queries turn a world position into its grid cell and give the cell centre as a
 * Vector2 of world X/Z, and get_Tile_info adds the rule that only a free (type 1) cell inside the
 * map can be planted. Writes go back through Map_Generator_Tile with the tile whose list index
 * equals the type. The preview shows one named plant model, tinted by the plantable result.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

/// <summary>
/// 地图管理 - 每局生成地图，格子查询与种植，种植预览(Show_Plant)与格子标记(Dig)
/// 格子类型: 1 空地，2 已种植；格子在 XZ 平面，返回的格子中心用 .x/.y 表示世界 X/Z
/// </summary>
public class Map_Mgr : Singleton_Mono<Map_Mgr>
{
    #region 属性
    [SerializeField] private Map_Generator_Tile map_Generator;
    public Map_Generator_Tile Map_Generator => map_Generator;

    [SerializeField] private GameObject dig;
    public GameObject Dig => dig;

    // 种植预览，子物体为各植物模型(以植物名命名)
    [SerializeField] private GameObject show_Plant;
    public GameObject Show_Plant => show_Plant;

    [SerializeField] private Color color_Can = new Color(0.5f, 1, 0.5f, 0.6f);
    [SerializeField] private Color color_Cant = new Color(1, 0.4f, 0.4f, 0.6f);

    public const int tile_Free = 1;
    #endregion

    #region 生成
    protected override void On_Awake()
    {
        Event_Module.Del(E_Event_Name.Game_Start.ToString(), Gen_Map);
        Event_Module.Add(E_Event_Name.Game_Start.ToString(), Gen_Map);
    }

    /// <summary>
    /// 新的一局：重新生成地图数据(全部格子回到空地)，烘焙寻路，收起预览
    /// </summary>
    public void Gen_Map()
    {
        if (map_Generator == null) return;
        map_Generator.Gen_Map(map_Generator.Map_Size);
        map_Generator.Set_AI_Mesh();
        // Moving the preview 100 units along local -Z takes it off the board, but the object stays
        // active.
        if (show_Plant) show_Plant.transform.localPosition = Vector3.back * 100;
    }

    public Vector3 Get_Map_Center()
    {
        Vector2Int size = map_Generator.Map_Size;
        // Integer halves pick the middle cell, rounding down, so a 15 x 10 map gives cell (7, 5).
        return Tile_Center(new Vector3Int(size.x / 2, size.y / 2, 0));
    }
    #endregion

    #region 格子
    Vector3 Tile_Center(Vector3Int cell)
    {
        return map_Generator.Grid.CellToWorld(cell) + map_Generator.Map_Offset;
    }

    Vector2 Tile_Point(Vector3Int cell)
    {
        Vector3 center = Tile_Center(cell);
        return new Vector2(center.x, center.z);
    }

    TileBase Tile_Of(int type)
    {
        List<TileBase> tiles = map_Generator.List_Map_Tile;
        // A type outside the tile list writes a null tile instead of throwing.
        return type >= 0 && type < tiles.Count ? tiles[type] : null;
    }

    /// <summary>
    /// 位置所在格子的中心 (地图外也给出)；返回是否在地图内
    /// </summary>
    public bool Get_Tile_Point(Vector3 pos, out Vector2 tile_Pos)
    {
        bool inside = map_Generator.Tryget_Tile(pos, out Vector3Int cell);
        // The cell is converted even when it lies outside the map, so tile_Pos is always set.
        tile_Pos = Tile_Point(cell);
        return inside;
    }

    /// <summary>
    /// 能否在此种植 (格子在地图内且为空地)；tile_Pos 总是给出格子中心
    /// </summary>
    public bool get_Tile_info(Vector3 pos, out Vector2 tile_Pos)
    {
        return Get_Tile_Point(pos, out tile_Pos) && map_Generator.Get_Map_Tile_Type(pos) == tile_Free;
    }

    /// <summary>
    /// 种植用：只有空地能改成别的类型；成功时 point.x/.y 为格子中心的世界 X/Z
    /// </summary>
    public bool TrySet_Map_Tile(Vector3 pos, out Vector3 point, int type)
    {
        point = Vector3.zero;
        // Writing tile_Free skips the plantable check, so a planted cell can be cleared; any other
        // type needs a free cell inside the map, so type 2 over a type 2 cell fails here.
        if (!get_Tile_info(pos, out Vector2 center) && type != tile_Free) return false;
        if (!map_Generator.TrySet_Map_Tile(pos, out _, Tile_Of(type), type)) return false;
        // The Vector2 centre becomes a Vector3 with z 0, so point.y holds world Z rather than
        // height.
        point = center;
        return true;
    }

    /// <summary>
    /// 直接设置格子类型 (例如植物回收时放回空地)
    /// </summary>
    public bool Set_Map_Tile(Vector3 pos, int type)
    {
        return map_Generator.TrySet_Map_Tile(pos, out _, Tile_Of(type), type);
    }
    #endregion

    #region 种植预览
    /// <summary>
    /// 预览只显示名字为 plant_Name 的植物模型
    /// </summary>
    public void Set_Plant_model(string plant_Name)
    {
        if (!show_Plant) return;
        for (int i = 0; i < show_Plant.transform.childCount; i++)
        {
            Transform child = show_Plant.transform.GetChild(i);
            child.gameObject.SetActive(child.name == plant_Name);
        }
    }

    /// <summary>
    /// 预览颜色：可种植 / 不可种植
    /// </summary>
    public void Updata_Plant_color(bool can)
    {
        if (!show_Plant) return;
        // Without includeInactive, sprites of models hidden by Set_Plant_model are skipped, so
        // recolour after switching the model.
        foreach (SpriteRenderer sprite in show_Plant.GetComponentsInChildren<SpriteRenderer>())
        {
            sprite.color = can ? color_Can : color_Cant;
        }
    }
    #endregion
}
