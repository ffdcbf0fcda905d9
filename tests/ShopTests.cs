/*
 * Drives the shop and the music button from the menu, reading item states from the shop line of
 * Show and counting analytics lines in the log. Skins are paid for in steps, then unlocked, then
 * put in use, and the last test relaunches on one prefs file to check what persists.
 */
using System.IO;
using System.Linq;
using Xunit;

public class ShopTests
{
    static string Item(Scene scene, int skin)
    {
        // The text before the first '[' is the header, so piece k is item k; "[4 Car_4(Clone) 300
        // locked]" gives "4 Car_4(Clone) 300 locked".
        return scene.Show().Split('\n').First(line => line.StartsWith("shop:")).Split('[')[skin].TrimEnd(' ', ']');
    }

    /// <summary>
    /// Only whole log lines equal to the text count, so a line that merely starts with it does not.
    /// </summary>
    static int Count(string text) { return Launch.Log.Split('\n').Count(line => line == text); }

    [Fact]
    public void MusicButtonFlipsTheSettingAndSwapsTheIcons()
    {
        var scene = Launch.Start();
        scene.Run("click MainUI onClickMusicBtn");
        Assert.Contains("menu: open, music icon off, music-off icon\n", scene.Show());
        // The setting is stored under the MusicEnable key.
        Assert.False(DataUtil.GetBool("MusicEnable"));
        scene.Run("click MainUI onClickMusicBtn");
        Assert.Contains("menu: open, music icon on\n", scene.Show());
    }

    [Fact]
    public void ShopPaysTowardASkinInStepsThenPutsItOnTheCar()
    {
        var scene = Launch.Start();
        scene.Run("click MainUI OnClickShopBtn");
        Assert.Contains("shop: open, gold 100; items: [1 Car_1(Clone) 0 in-use] [2 Car_2(Clone) 0] [3 Car_3(Clone) 0] [4 Car_4(Clone) 300 locked]", scene.Show());
        Assert.Equal("36 Car_36(Clone) 2000 locked", Item(scene, 36));

        LocalDataManager.instance.Gold = 300;
        Assert.Contains("gold 300;", scene.Show());
        // Each click pays 100 toward the cost of 300, so two clicks leave 100 to pay and log no
        // unlock event yet.
        scene.Run("item 4", "item 4");
        Assert.Equal("4 Car_4(Clone) 100 locked", Item(scene, 4));
        Assert.Equal(0, Count("Umeng event unlock_skin skin_4"));
        // The third click pays the last 100, which unlocks the skin with one event and leaves gold
        // at 0.
        scene.Run("item 4");
        Assert.Equal("4 Car_4(Clone) 0", Item(scene, 4));
        Assert.Equal(1, Count("Umeng event unlock_skin skin_4"));
        Assert.Contains("gold 0;", scene.Show());

        // Clicking an unlocked skin puts it in use, closes the shop, logs use_skin and swaps the
        // player's model.
        scene.Run("item 4");
        Assert.DoesNotContain("shop:", scene.Show());
        Assert.Equal(1, Count("Umeng event use_skin skin_4"));
        Assert.Contains("model Car_4(Clone)", scene.Show().Split('\n').First(line => line.StartsWith("car player")));
        scene.Run("click MainUI OnClickShopBtn");
        Assert.Equal("1 Car_1(Clone) 0", Item(scene, 1));
        Assert.Equal("4 Car_4(Clone) 0 in-use", Item(scene, 4));
        scene.Run("click ShopUI Hide");
        Assert.DoesNotContain("shop:", scene.Show());
    }

    [Fact]
    public void ClicksThatCannotPayOrChangeNothing()
    {
        var scene = Launch.Start();
        scene.Run("click MainUI OnClickShopBtn");
        LocalDataManager.instance.Gold = 99;
        // With 99 gold the step of 100 can't be paid, and item 1 is already in use, so neither
        // click changes anything or logs an event.
        scene.Run("item 5", "item 1");
        Assert.Equal("5 Car_5(Clone) 300 locked", Item(scene, 5));
        Assert.Contains("shop: open, gold 99;", scene.Show());
        Assert.Equal(1, LocalDataManager.instance.SkinId);
        Assert.DoesNotContain("Umeng event", Launch.Log);
    }

    [Fact]
    public void ProgressSurvivesARelaunch()
    {
        string prefs = Path.GetTempFileName();
        var scene = Launch.Start(prefs);
        // quit ends the first launch, and the relaunch reads the same prefs file.
        scene.Run("quit");
        scene = Launch.Start(prefs);
        scene.Run("step 30");
        Assert.Equal(100, LocalDataManager.instance.Gold);
        Assert.Contains("model Car_1(Clone)", scene.Show());

        // item 6 pays 100 of its 300, leaving 200 to pay and gold at 0, and item 2, which costs
        // nothing, goes into use.
        scene.Run("click MainUI OnClickShopBtn", "item 6", "item 2", "click MainUI onClickMusicBtn");
        scene.Run("click MainUI OnClickStartGame", "fall player", "step 80");
        // No quit comes before this relaunch, so the clicks and the round reached the file without
        // one.
        scene = Launch.Start(prefs);
        scene.Run("step 30", "click MainUI OnClickShopBtn");
        Assert.Equal(0, LocalDataManager.instance.Gold);
        Assert.Equal(1, LocalDataManager.instance.CarProgress);
        Assert.Contains("menu: open, music icon off", scene.Show());
        Assert.Equal("2 Car_2(Clone) 0 in-use", Item(scene, 2));
        Assert.Equal("6 Car_6(Clone) 200 locked", Item(scene, 6));
        Assert.Contains("model Car_2(Clone)", scene.Show());
        Assert.DoesNotContain("Exception", Launch.Log);
    }
}
