// Rules of the world part: achievement save, map tiles.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;
using Xunit;
using static Boot_Tests;

/// <summary>
/// xUnit runs the tests in one named collection one after another, so these engine-backed tests
/// never run in parallel.
/// </summary>
[Collection("Engine")]
public class World_Tests
{
    [Fact]
    public void Save_Manager_restores_icons_by_name_on_load()
    {
        // A separate manager writes the save first, so the second manager's load reads a save that
        // exists.
        new Save_Manager().Save_Data();
        var loader = new Save_Manager();
        var row = new ACM_Data { name = "T_成就", Icon_ID = "T_icon" };
        // The row is added before Load_Data, so the load has to resolve its icon from Icon_ID.
        loader.acm_save_data.acm_list.Add(row);
        loader.Load_Data();
        // EndsWith accepts a prefix before the name, and a null Icon fails the assertion.
        Assert.EndsWith("T_icon", row.Icon?.name);
    }

    [Fact]
    public void Map_Mgr_plants_on_free_tiles_only_and_frees_them()
    {
        var root = new GameObject("T_Map");
        // With XZY swizzle, cell y maps to world z, so the tilemap lies flat on the x-z ground
        // plane.
        root.AddComponent<Grid>().cellSwizzle = GridLayout.CellSwizzle.XZY;
        var tilemap = new GameObject("T_Tilemap").AddComponent<Tilemap>();
        tilemap.transform.SetParent(root.transform);
        var palette = ScriptableObject.CreateInstance<Map_Tile_List_SO>();
        // Three tiles make palette index 2, used below, a valid entry.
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
        // The offset (0.3, -0.2) from (5.5, 5.5) stays inside cell (5, 5), so the planted point
        // snaps to that cell's centre.
        Assert.True(map.TrySet_Map_Tile(center + new Vector3(0.3f, 0, -0.2f), out Vector3 point, 2));
        // The point comes back in cell x-y order, not as world x-z.
        Assert.Equal(new Vector3(5.5f, 5.5f, 0), point);
        Assert.Same(palette.data_List[2], tilemap.GetTile(new Vector3Int(5, 5, 0)));
        // Once planted, the cell no longer reports as free, and a second plant or one outside the
        // map is refused.
        Assert.False(map.get_Tile_info(center, out _));
        Assert.False(map.TrySet_Map_Tile(center, out _, 2));
        Assert.False(map.TrySet_Map_Tile(new Vector3(-3, 0, -3), out _, 2));

        // Setting tile index 1 makes the cell report as free again, at its centre.
        map.Set_Map_Tile(center, 1);
        Assert.True(map.get_Tile_info(center, out Vector2 tile));
        Assert.Equal(new Vector2(5.5f, 5.5f), tile);
        Object.Destroy(root);

        // The object map: tiles follow the map with its isolated land removed; each item sits on its tile.
        var obj = new GameObject("T_Map_Obj").AddComponent<Map_Generator_GameObject>();
        var (ground, land, thing) = (new GameObject("T_Ground"), new GameObject("T_地"), new GameObject("T_物"));
        Set(obj, "map_Ground", ground); Set(obj, "map_Item", new GameObject("T_Items"));
        Set(obj, "map_Tile_Ground", land); Set(obj, "map_Tile_Water", new GameObject("T_水"));
        Set(obj, "map_Item_Spawn_Data_List", new List<Map_Item_Spawn_Data> { new Map_Item_Spawn_Data { item = thing, weight = 1 } });
        Set(obj, "map_Seed_Random", false); Set(obj, "del_Separate_Tile_Count", 20); Set(obj, "lacunarity", 0.2f);
        obj.Gen_Map(new Vector2Int(30, 30));
        int cells = 0;
        for (int x = 0; x < 30; x++) for (int y = 0; y < 30; y++) if (obj.In_Map_Ground(x, y)) cells++;
        // Gen_Map_Tile is non-public, so it is invoked by reflection after Gen_Map.
        typeof(Map_Generator_GameObject).GetMethod("Gen_Map_Tile", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(obj, null);
        var kids = new List<Transform>();
        for (int i = 0; i < ground.transform.childCount; i++) kids.Add(ground.transform.GetChild(i));
        // Instantiate appends "(Clone)" to copies, which is how tiles and items are told apart.
        var tiles = kids.FindAll(k => k.name == "T_地(Clone)");
        Assert.Equal(cells, tiles.Count);
        var items = kids.FindAll(k => k.name == "T_物(Clone)");
        Assert.NotEmpty(items);
        // Each item must be exactly one unit above some land tile.
        Assert.All(items, k => Assert.Contains(tiles, t => t.position == k.position - Vector3.up));
    }
}
