// Rules of the world part: achievement save, map tiles.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;
using Xunit;
using static Boot_Tests;

[Collection("Engine")]
public class World_Tests
{
    [Fact]
    public void Save_Manager_restores_icons_by_name_on_load()
    {
        new Save_Manager().Save_Data();
        var loader = new Save_Manager();
        var row = new ACM_Data { name = "T_成就", Icon_ID = "T_icon" };
        loader.acm_save_data.acm_list.Add(row);
        loader.Load_Data();
        Assert.EndsWith("T_icon", row.Icon?.name);
    }

    [Fact]
    public void Map_Mgr_plants_on_free_tiles_only_and_frees_them()
    {
        var root = new GameObject("T_Map");
        root.AddComponent<Grid>().cellSwizzle = GridLayout.CellSwizzle.XZY;
        var tilemap = new GameObject("T_Tilemap").AddComponent<Tilemap>();
        tilemap.transform.SetParent(root.transform);
        var palette = ScriptableObject.CreateInstance<Map_Tile_List_SO>();
        for (int i = 0; i < 3; i++) palette.data_List.Add(ScriptableObject.CreateInstance<Tile>());
        var gen = root.AddComponent<Map_Generator_Tile>();
        Set(gen, "list_Map", new List<Tilemap> { tilemap });
        Set(gen, "map_Tile_List_SO", palette);
        Set(gen, "map_Item_Spawn_Data_List", new List<Map_Item_Spawn_Data>());
        Set(gen, "width", 10);
        Set(gen, "height", 10);
        var map = root.AddComponent<Map_Mgr>();
        Set(map, "map_Generator", gen);
        map.Gen_Map();

        Vector3 center = map.Get_Map_Center();
        Assert.Equal(new Vector3(5.5f, 0, 5.5f), center);
        Assert.True(map.TrySet_Map_Tile(center + new Vector3(0.3f, 0, -0.2f), out Vector3 point, 2));
        Assert.Equal(new Vector3(5.5f, 5.5f, 0), point);
        Assert.Same(palette.data_List[2], tilemap.GetTile(new Vector3Int(5, 5, 0)));
        Assert.False(map.get_Tile_info(center, out _));
        Assert.False(map.TrySet_Map_Tile(center, out _, 2));
        Assert.False(map.TrySet_Map_Tile(new Vector3(-3, 0, -3), out _, 2));

        map.Set_Map_Tile(center, 1);
        Assert.True(map.get_Tile_info(center, out Vector2 tile));
        Assert.Equal(new Vector2(5.5f, 5.5f), tile);
        Object.Destroy(root);
    }
}
