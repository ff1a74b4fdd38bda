// J7 plant store, J8 cards and planting, J9 pickups: through the host (Boot_Tests.Play) with the shipped data
// (150 sun at the start; the sunflower's unlock tab is the last one in the store).
using System.IO;
using System.Text.RegularExpressions;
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
