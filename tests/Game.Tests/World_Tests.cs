// Rules of the world part: achievement save, map tiles, input map and rebinding.
using System.Collections.Generic;
using System.Reflection;
using Game.Control;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Tilemaps;
using Xunit;

[Collection("Engine")]
public class World_Tests
{
    static void Set(object o, string name, object value)
    {
        for (var t = o.GetType(); t != null; t = t.BaseType)
        {
            var f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
            if (f != null) { f.SetValue(o, value); return; }
        }
        throw new System.MissingFieldException(o.GetType().Name, name);
    }

    [Fact]
    public void Save_Manager_saves_progress_and_reloads_it_with_icons()
    {
        var saver = new Save_Manager();
        saver.acm_save_data.acm_list.Add(new ACM_Data { name = "T_成就", need_Count = 2, Is_Get = true, Icon_ID = "T_icon" });
        saver.Save_Data();

        var loader = new Save_Manager();
        var row = new ACM_Data { name = "T_成就", need_Count = 5, Icon_ID = "T_icon" };
        loader.acm_save_data.acm_list.Add(row);
        loader.Load_Data();

        Assert.Single(loader.acm_save_data.acm_list);
        Assert.Equal((2, true), (row.need_Count, row.Is_Get));
        Assert.NotNull(row.Icon);
        Assert.EndsWith("T_icon", row.Icon.name);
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

    [Fact]
    public void Game_Input_Map_moves_with_wasd_and_arrows()
    {
        var input = new Game_Input_Map();
        input.Game.Enable();
        Stand_In.Key("d", true);
        Stand_In.Run_Frames(1);
        Assert.Equal(new Vector2(1, 0), input.Game.Move.ReadValue<Vector2>());
        Stand_In.Key("d", false);
        Stand_In.Key("upArrow", true);
        Stand_In.Run_Frames(1);
        Assert.Equal(new Vector2(0, 1), input.Game.Move.ReadValue<Vector2>());
        Stand_In.Key("upArrow", false);
        Stand_In.Run_Frames(1);
        Assert.Equal(Vector2.zero, input.Game.Move.ReadValue<Vector2>());
        input.Dispose();
    }

    [Fact]
    public void Control_Mgr_rebinds_a_move_key_and_saves_the_override()
    {
        var control = Control_Mgr.Singleton;
        if (control == null)
        {
            control = new GameObject("T_Control").AddComponent<Control_Mgr>();
            control.Init();
        }
        bool done = false;
        // Index 3 from the first control (w) is the WASD composite's "right" part.
        control.Re_Bind_Action("Move", 3, () => done = true);
        Stand_In.Key("l", true);
        Assert.True(Stand_In.Run_Until(() => done, 1));
        Stand_In.Key("l", false);
        Assert.Equal("L [Keyboard]", control.Get_Bind_Action_Name("Move", 3));

        var fresh = new Game_Input_Map();
        fresh.LoadBindingOverridesFromJson(PlayerPrefs.GetString("ActionMap"));
        fresh.Game.Enable();
        Stand_In.Key("l", true);
        Stand_In.Run_Frames(1);
        Stand_In.Key("l", false);
        Assert.Equal(new Vector2(1, 0), fresh.Game.Move.ReadValue<Vector2>());
        fresh.Dispose();
        control.Input.RemoveAllBindingOverrides();
    }
}
