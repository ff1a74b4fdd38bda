// The table importers (editor tools) run on a CSV TextAsset made here: rows in file order, DEL rows
// skipped, the import stops at the first empty name, and the skill value sheet fills the levels.
using System.Collections.Generic;
using System.Reflection;
using Game;
using Game.Character;
using Game.Item;
using Game.Skill;
using Game.Spawn;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class Import_Tests
{
    /// <summary>
    /// Two header lines are put before every table, so the rows given in each test follow them.
    /// </summary>
    const string Head = "h\nh\n";

    /// <summary>
    /// data_CSV is a private field of the base Game_Data_Group_SO&lt;R&gt;, while data_SCV_Value
    /// lives on the derived type T, so each lookup uses its own type. When rows are given, they are
    /// the existing entries the import starts from.
    /// </summary>
    static T Table<T, R>(string csv, List<R> rows = null, string field = "data_CSV", string value_Csv = null) where T : Game_Data_Group_SO<R>
    {
        var so = ScriptableObject.CreateInstance<T>();
        var f = BindingFlags.Instance | BindingFlags.NonPublic;
        typeof(Game_Data_Group_SO<R>).GetField(field, f).SetValue(so, new TextAsset(Head + csv));
        if (value_Csv != null) typeof(T).GetField("data_SCV_Value", f).SetValue(so, new TextAsset(Head + value_Csv));
        if (rows != null) so.data_List = rows;
        return so;
    }

    [Fact]
    public void Spawn_import_keeps_order_skips_DEL_stops_at_empty_keeps_prefab()
    {
        var prefab = new GameObject("僵尸_普通");
        var so = Table<Spawn_Data_Group_SO, Spawn_Data_Base>(
            "僵尸_DEL旧,1,1,1\n僵尸_铁桶,10,1,4\n僵尸_普通,50~80,2,3~5\n,,,\n僵尸_后,1,1,1\n",
            new List<Spawn_Data_Base> { new Spawn_Data_Base { name = "僵尸_删" }, new Spawn_Data_Base { name = "僵尸_普通", prefab = prefab } });
        so.Import_Data(false, false);
        // The DEL row is skipped, and the empty name ends the import, so 僵尸_后 is never read. 僵尸_删,
        // which is not in the CSV, is dropped.
        Assert.Equal(new[] { "僵尸_铁桶", "僵尸_普通" }, so.data_List.ConvertAll(r => r.name));
        var row = so.data_List[1];
        // The existing 僵尸_普通 entry keeps its prefab across the import.
        Assert.Same(prefab, row.prefab);
        // "50~80" becomes a range with min 50 and max 80, a single "2" gives count.max 2, and
        // "3~5" gives the time range 3 to 5.
        Assert.Equal((50f, 80f, 2f, 3f, 5f), (row.chance.min, row.chance.max, row.count.max, row.time_Range.min, row.time_Range.max));
        Object.DestroyImmediate(prefab);
    }

    [Fact]
    public void Character_and_Item_imports_read_their_columns()
    {
        var so = Table<Character_Data_Group_SO, Character_Data_Base>("DEL_甲,1,,1,1,1,1,1,1,,,1,,,1,1\n植物_豌豆射手,1.5,,10,0.5,6,1,2,8,,,100,,,1,3\n");
        so.Import_Data(true, false);
        // The DEL_ row is skipped, leaving one character read from the sixteen columns.
        var c = Assert.Single(so.data_List);
        Assert.Equal(("植物_豌豆射手", 1.5f, 10f, 2, 100f, 1, 3), (c.name, c.move_Speed, c.damage, c.damage_Count, c.health, c.team, c.lv));

        var items = Table<Item_Data_Group_SO, Item_Data_Base>("阳光,{name},Item,0,{name},50,1~3,1.5,-1,甲;乙,加,2,其他,#FF0000\n");
        items.Import_Data(true, false);
        var i = Assert.Single(items.data_List);
        // "1~3" gives cost_Up a max of 3, and "甲;乙" splits on the semicolon into 2 info entries.
        Assert.Equal(("阳光", "Item", false, 50f, 3f, 1.5f, -1, 2, "其他"), (i.item_Name, i.type, i.shop, i.cost, i.cost_Up.max, i.cost_Mult, i.count_Max, i.info.Count, i.tag));
        // "#FF0000" is read as red.
        Assert.Equal(Color.red, i.color);
        Assert.False(i.Count_Is_Max); // count_Max -1: unlimited
    }

    [Fact]
    public void Skill_import_and_value_import_fill_levels()
    {
        var so = Table<Skill_Data_Group_SO, Skill_Data_Info>("技能_甲,1,说a;说b,升级_豌豆,2,7\nDEL技能,0,x,x,1,1\n技能_乙,0,说,其他,1,8\n",
            value_Csv: "技能_甲,,,1.5,3,0,0,0,2,0,25,ATK\nDEL技能,,,9,9,9,9,9,9,9,9,ATK\n技能_丙,,,1,1,1,1,1,1,1,1,DEF\n技能_甲,,,2.5,2,0,0,0,3,0,50,BUF\n\n");
        // The value sheet is imported after the main sheet, into the skills that sheet produced.
        so.Import_Data(true, false);
        so.Import_Data_Value();
        Assert.Equal(new[] { "技能_甲", "技能_乙" }, so.data_List.ConvertAll(s => s.name));
        var a = so.data_List[0];
        Assert.Equal((true, 2, "升级_豌豆", 7, 2), (a.passive, a.info.Count, a.tag, a.id, a.Lv_Max));
        Assert.Equal((1.5f, 3f, 2, 25, E_Skill_Type.ATK), (a.value_List[0].value, a.value_List[0].cd, a.value_List[0].count, a.value_List[0].cost, a.value_List[0].skill_Type));
        // 技能_甲 appears twice in the value sheet, which fills levels 1 and 2 in row order. The DEL
        // row and the unknown 技能_丙 add nothing.
        Assert.Equal((2.5f, E_Skill_Type.BUF), (a.value_List[1].value, a.value_List[1].skill_Type));
        // 技能_乙 has no value rows and is expected to report one level.
        Assert.Equal(1, so.data_List[1].Lv_Max);
    }
}
