// J7 plant store, J8 cards and planting, J9 pickups: through the host (Boot_Tests.Play) with the shipped data
// (150 sun at the start; the sunflower's unlock tab is the last one in the store).
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Game.Character;
using Game.Health;
using Game.Item;
using Game.Skill;
using UnityEngine;
using Xunit;

public class Plant_Tests
{
    const string Start = "click Btn_Start\nwait 3\nclick Btn_Store\nwait 1\nclick Item_Tab(Clone)\nwait 0.5\n";
    const string Plant = "click Btn_Close\nwait 0.5\nclick Skill_UI_Slot(Clone)\nwait 0.5\nclick Plat_Btn\nwait 0.2\nshow\n";

    static string[] Shows(string output) => output.Split("UI:\n");

    [Fact]
    public void Store_unlocks_a_plant_for_sun_sells_its_upgrades_and_refuses_an_unpaid_grade_up()
    {
        var s = Shows(Boot_Tests.Play(Start + "show\nclick Item_Tab(Clone)\nwait 0.5\nclick Item_Shop(Clone)\nwait 0.3\nclick Btn_Up_Lv\nwait 0.3\nshow\n"));
        Assert.Contains("Text Sun: \"100\"", s[1]);                      // 150 - 50 for the sunflower
        Assert.Contains("Button Skill_UI_Slot(Clone) \"50\"", s[1]);     // its card, 50 sun a plant
        Assert.Contains("Text Sun: \"0\"", s[2]);                        // upgrade bought for 100
        Assert.Matches("Item_Shop\\(Clone\\) \"欧皇附体\" \\[x\\]\\s+Text Info: [^\\n]+\\s+Text Count: \"1/2\"", s[2]);
        Assert.Contains("Text Grade: \"1\"", s[2]);                      // grade-up (200) not affordable
        Assert.Contains("Button Btn_Up_Lv \"200\"", s[2]);
    }

    [Fact]
    public void A_card_plants_on_the_tile_under_the_player_for_its_sun_cost_once_per_tile()
    {
        var s = Shows(Boot_Tests.Play(Start + Plant + "wait 6\nclick Skill_UI_Slot(Clone)\nwait 0.3\nclick Plat_Btn\nwait 0.3\nshow\n"));
        Assert.Contains("Text Sun_Text: \"50\"", s[1]);                  // 100 - 50
        Assert.Matches("植物_太阳花 \\(0\\.5, 0, 0\\.5\\)", s[1]);
        Assert.DoesNotContain("Button Plat_Btn", s[1]);
        Assert.Single(Regex.Matches(s[2], "植物_太阳花 "));              // the tile is taken: no second plant
    }

    [Fact]
    public void Sun_from_a_sunflower_is_picked_up_flies_to_the_HUD_and_returns_to_its_pool()
    {
        var s = Shows(Boot_Tests.Play(Start + Plant + "wait 8.6\nshow\nwait 3\nshow\n"));
        Assert.Contains("Text Sun_Text: \"75\"", s[2]);                  // 50 + 25
        Assert.Contains("道具_阳光 (", s[2]);                             // on its way to the HUD
        Assert.Contains("Text Sun_Text: \"75\"", s[3]);
        Assert.DoesNotContain("道具_阳光 (", s[3]);                       // back in POOL_道具_阳光
    }
}

/// <summary>The rules J7/J8 rest on, in-process on a quiet run: tiles, the sun price, the active cooldown.</summary>
[Collection("Engine")]
public class Plant_Rule_Tests
{
    static Map_Mgr Map => Singleton_Mono<Map_Mgr>.Singleton;
    static float Sun => Singleton_Mono<Item_Mgr>.Singleton.Get_Item_Data(E_Item_Name.阳光).cost;
    static Character_Base[] Plants => Object.FindObjectsOfType<Character_Base>().Where(c => c.name.StartsWith("植物_")).ToArray();

    /// <summary>A quiet run; the item got as a paid store or Grow offer gets it (onGet); its card.</summary>
    static Skill_UI_Slot Card(string item)
    {
        Run_Tests.Quiet(Run_Tests.Run());
        Singleton_Mono<Item_Mgr>.Singleton.Get_Item(item);
        Stand_In.Run_Frames(2);
        return Object.FindObjectsOfType<Skill_UI_Slot>().Single();
    }

    /// <summary>Clicks the card, then the plant button if it shows; whether it showed.</summary>
    static bool Plant()
    {
        Stand_In.Click("Skill_UI_Slot(Clone)");
        Stand_In.Run_Frames(2);
        bool shown = Stand_In.Click("Plat_Btn");
        Stand_In.Run_Frames(2);
        return shown;
    }

    [Fact]
    public void A_plant_that_dies_frees_its_tile_for_the_next_plant()
    {
        try
        {
            var card = Card("解锁_植物_太阳花");
            Assert.True(Plant());
            var plant = Plants.Single();
            var tile = plant.transform.position;
            Assert.False(Map.get_Tile_info(tile, out _));
            plant.Take_Dead(null, Attack_Type.zombie);
            Stand_In.Run_Frames(3);
            Assert.Empty(Plants);
            Assert.True(Map.get_Tile_info(tile, out _));
            Assert.True(Stand_In.Run_Until(() => card.Skill.Ready, 10));
            Assert.True(Plant());
            Assert.Equal(tile, Plants.Single().transform.position);
        }
        finally { Stand_In.Reset(); Run_Tests.Reset_Game_Statics(); }
    }

    [Fact]
    public void A_grade_up_shows_the_next_grade_at_its_own_cost()
    {
        try
        {
            Run_Tests.Run();
            Singleton_Mono<Item_Mgr>.Singleton.Add_Item_Cost(E_Item_Name.阳光.ToString(), 1000);
            Assert.True(Stand_In.Click("Btn_Store") && Stand_In.Click("Item_Tab(Clone)#1")); // unlocks the pea shooter
            Stand_In.Run_Seconds(0.5f);
            Assert.True(Stand_In.Click("Item_Tab(Clone)#1")); // its upgrades
            Stand_In.Run_Seconds(0.5f);
            foreach (var (grade, sun, next) in new[] { (2, 850, "300"), (3, 550, null) })
            {
                Assert.True(Stand_In.Click("Btn_Up_Lv"));
                Stand_In.Run_Seconds(0.5f);
                var show = Stand_In.Show();
                Assert.Contains($"Text Grade: \"{grade}\"", show);
                Assert.Contains($"Text Sun: \"{sun}\"", show);
                if (next != null) Assert.Contains($"Button Btn_Up_Lv \"{next}\"", show); // shown again at once
            }
            // The chomper has no grade-up item: unlocked and opened, it goes up for free one grade at a time.
            Assert.True(Stand_In.Click("Btn_Back") && Stand_In.Click("Item_Tab(Clone)#3") && Stand_In.Click("Item_Tab(Clone)#3"));
            Assert.Contains("Text Grade: \"2\"", Stand_In.Show());
        }
        finally { Stand_In.Reset(); Run_Tests.Reset_Game_Statics(); }
    }

    [Fact]
    public void A_card_short_of_sun_plants_nothing_and_charges_nothing()
    {
        try
        {
            var card = Card("解锁_植物_太阳花"); // 50 sun a plant
            Assert.True(Stand_In.Click("Skill_UI_Slot(Clone)") && card.active); // picked, then the sun falls short
            Singleton_Mono<Item_Mgr>.Singleton.Try_Add_Item_Cost(E_Item_Name.阳光.ToString(), 49 - Sun);
            Assert.False(Plant()); // the click cancels the pick
            Assert.False(card.active);
            Assert.False(Plant());
            Assert.Equal(49, Sun);
            Assert.Empty(Plants);
            Assert.True(Map.get_Tile_info(Singleton_Mono<Character_Mgr>.Singleton.Player.transform.position, out _));
        }
        finally { Stand_In.Reset(); Run_Tests.Reset_Game_Statics(); }
    }

    [Fact]
    public void An_active_skill_card_fires_when_clicked_and_refuses_until_its_cooldown_has_run()
    {
        try
        {
            Card("滑铲"); // 8 s cooldown, a 0.7 s slide
            var player = Singleton_Mono<Character_Mgr>.Singleton.Player;
            string Click() { Stand_In.Click("Skill_UI_Slot(Clone)"); Stand_In.Run_Frames(1); return player.State.State_Cur_Name; }
            Assert.Equal("Slide", Click());
            Stand_In.Run_Seconds(1);
            Click(); // deselects the card (a click on an active card toggles it)
            Assert.NotEqual("Slide", Click());
            Stand_In.Run_Seconds(7.2f);
            Assert.Equal("Slide", Click());
        }
        finally { Stand_In.Reset(); Run_Tests.Reset_Game_Statics(); }
    }
}
