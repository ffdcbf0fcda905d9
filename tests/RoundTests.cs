/*
 * Drives whole rounds through scene commands: starting from the menu, dragging and tapping for the
 * player, rivals reacting to dropping tiles, cars falling out, the rank screen and its rewards,
 * and the spacing of interstitials. Cars are named player and 1 to 6, and the fall, touch, air and
 * ground commands act on a named car while step advances the engine loop. The checks read the text
 * from Show, the log, or the wheel and body values of a car.
 */
using System.Linq;
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;
using Xunit;

public class RoundTests
{
    /// <summary>
    /// One entry per rival; when all six fall, the player is the last car left and wins.
    /// </summary>
    static readonly string[] AllRivalsFall = { "fall 1", "fall 2", "fall 3", "fall 4", "fall 5", "fall 6" };

    static GameObject Rival(Scene scene) { return scene.CarObject("1"); }

    static Rigidbody Body(Scene scene, string car) { return scene.CarObject(car).GetComponent<Rigidbody>(); }

    /// <summary>
    /// In these tests wheels 0 and 1 take the steering, wheel 2 the brake and wheel 3 the motor
    /// torque.
    /// </summary>
    static WheelCollider Wheel(Scene scene, string car, int i) { return scene.CarObject(car).GetComponent<CarController>().m_WheelColliders[i]; }

    /// <summary>A round that the player loses at once (rank 7) or wins (rank 1), up to its filled rank screen.</summary>
    static void PlayRound(Scene scene, bool win)
    {
        scene.Run("click MainUI OnClickStartGame");
        scene.Run(win ? AllRivalsFall : new[] { "fall player" });
        // 150 steps is past the 80 that the rank screen needs after a fall and also long enough
        // for its bar to fill.
        scene.Run("step 150");
    }

    [Fact]
    public void StartButtonReleasesEveryCarAndRequestsAnInterstitial()
    {
        var scene = Launch.Start();
        scene.Run("click MainUI OnClickStartGame");
        Assert.DoesNotContain("menu:", scene.Show());
        // The seven lines are the player and all six rivals.
        Assert.Equal(7, scene.Show().Split('\n').Count(line => line.Contains(": active, released")));
        Assert.Contains("IronSource loadInterstitial", Launch.Log);
    }

    [Fact]
    public void TryStartGameActsOnlyFromTheIdleMenu()
    {
        var scene = Launch.Start();
        scene.Run("click GameManager TryStartGame");
        Assert.True(scene.Game.IsPlaying);
        // Once the player falls the round is over, and this call does not start a new one.
        scene.Run("fall player", "click GameManager TryStartGame");
        Assert.False(scene.Game.IsPlaying);
        scene.Run("step 150", "click GameManager TryStartGame");
        Assert.False(scene.Game.IsPlaying);
        // The ignored calls left the cars as the round ended: rival 1 is still not kinematic and
        // the player is still inactive.
        Assert.True(Body(scene, "1").isKinematic == false && !scene.CarObject("player").activeSelf);
    }

    [Fact]
    public void DragSteersSharpTurnBrakesAndTapJumps()
    {
        var scene = Launch.Start();
        // Moving 360 from the press point gives the full 25 of steer on both front wheels, brakes
        // wheel 2 and drives wheel 3 with 2500 / 4.
        scene.Run("click MainUI OnClickStartGame", "press 540", "move 900");
        Assert.Equal(25, Wheel(scene, "player", 0).steerAngle);
        Assert.Equal(25, Wheel(scene, "player", 1).steerAngle);
        Assert.True(Wheel(scene, "player", 2).brakeTorque > 0 && Wheel(scene, "player", 0).brakeTorque == 0);
        Assert.Equal(2500 / 4f, Wheel(scene, "player", 3).motorTorque);
        scene.Run("move 600");
        // Moving 60 from the press point gives 25 / 6, about 4.167, and this gentler turn lifts
        // the brake.
        Assert.Equal(25 / 6f, Wheel(scene, "player", 0).steerAngle, 3);
        Assert.Equal(0, Wheel(scene, "player", 2).brakeTorque);
        scene.Run("release");
        // Releasing a short press while on the ground jumps with an upward velocity of 8.
        Assert.Equal(8, Body(scene, "player").velocity.y);
    }

    [Fact]
    public void OnlyAShortTapFromTheGroundJumps()
    {
        var scene = Launch.Start();
        // A press held for 20 steps is no longer a tap, so releasing it does not jump.
        scene.Run("click MainUI OnClickStartGame", "press 540", "step 20", "release");
        Assert.Equal(0, Body(scene, "player").velocity.y);
        // With the player in the air, a tap does not jump either.
        scene.Run("air player", "press 540", "release");
        Assert.Equal(0, Body(scene, "player").velocity.y);
    }

    [Fact]
    public void RivalJumpsANearDroppingTileAndSteersFromAFartherOne()
    {
        var scene = Launch.Start();
        scene.Run("click MainUI OnClickStartGame", "step 1");
        Assert.Equal(0, Wheel(scene, "1", 0).steerAngle);
        // Car 2 touching MapItem_19 sets that tile dropping, and the rival steers to -25 without
        // jumping.
        scene.Run("touch 2 MapItem_19", "step 1");
        Assert.Equal(-25, Wheel(scene, "1", 0).steerAngle);
        // Turned so that the map's centre lies to its right, it turns right instead.
        Rival(scene).transform.eulerAngles = new Vector3(0, 170, 0);
        scene.Run("step 1");
        Assert.Equal(25, Wheel(scene, "1", 0).steerAngle);
        Rival(scene).transform.eulerAngles = new Vector3(0, 180, 0);
        Assert.Equal(0, Body(scene, "1").velocity.y);
        // MapItem_37 is the near tile, and its drop makes the rival jump with an upward velocity
        // of 8.
        scene.Run("touch 2 MapItem_37", "step 1");
        Assert.Equal(8, Body(scene, "1").velocity.y);
    }

    [Fact]
    public void RivalJumpsOnlyFromTheGroundAndWithRoomBeyond()
    {
        var scene = Launch.Start();
        // With rival 1 in the air, the same near drop causes neither a jump nor braking.
        scene.Run("click MainUI OnClickStartGame", "air 1", "touch 2 MapItem_37", "step 1");
        Assert.Equal(0, Body(scene, "1").velocity.y);
        Assert.Equal(0, Wheel(scene, "1", 2).brakeTorque);

        var rival = Rival(scene).transform;
        // Every tile at least 29 away from the rival is set dropping through car 2's collider,
        // which leaves no room beyond, so the grounded rival steers instead of jumping.
        foreach (var tile in scene.Map.MapItemTrans.Where(t => Vector3.Distance(t.position, rival.position) >= 29))
            tile.gameObject.SendMessage("OnTriggerEnter", scene.CarObject("2").GetComponent<Collider>());
        scene.Run("ground 1", "step 1");
        Assert.Equal(0, Body(scene, "1").velocity.y);
        Assert.NotEqual(0, Wheel(scene, "1", 0).steerAngle);

        // Tiles at equal distances compare equal, or sorting them may throw.
        var compare = (System.Comparison<Transform>)System.Delegate.CreateDelegate(typeof(System.Comparison<Transform>), Rival(scene).GetComponent<AiController>(), "sortDistance");
        Assert.Equal(0, compare(scene.Tile("MapItem_1").transform, scene.Tile("MapItem_1").transform));
    }

    [Fact]
    public void TouchedTilesDropAndComeBackAfterTheRound()
    {
        var scene = Launch.Start();
        // Two cars on MapItem_0 count once, which gives two dropping tiles.
        scene.Run("click MainUI OnClickStartGame", "touch 1 MapItem_5", "touch player MapItem_0", "touch 3 MapItem_0");
        Assert.EndsWith("331 tiles, 2 dropping", scene.Show());
        PlayRound(scene, false);
        scene.Run("click GameOverUI OnClickSkip");
        // Skipping after the round brings the tiles back, none left dropping, and the count stays
        // 331.
        Assert.EndsWith("331 tiles, 0 dropping", scene.Show());
    }

    [Fact]
    public void PlayerFallingGivesRankSevenAfterADelay()
    {
        var scene = Launch.Start();
        // 70 steps after the fall there is a death effect but no rank screen yet; ten more steps
        // bring the rank 7 screen.
        scene.Run("click MainUI OnClickStartGame", "fall player", "step 70");
        Assert.DoesNotContain("rank screen", scene.Show());
        Assert.Single(EngineLoop.Objects, o => o.name == "DeathEffect(Clone)");
        scene.Run("step 10");
        Assert.Contains("rank screen: 第7名", scene.Show());
        // One lost round adds one to CarProgress.
        Assert.Equal(1, LocalDataManager.instance.CarProgress);
        Assert.Contains("IronSource showInterstitial", Launch.Log);
    }

    [Fact]
    public void LastRivalOutWinsWithRankOneAndFreezesThePlayer()
    {
        var scene = Launch.Start();
        scene.Run("click MainUI OnClickStartGame");
        scene.Run(AllRivalsFall);
        // The sixth fall ends the round at once; the player's body turns kinematic and a win
        // effect appears.
        Assert.False(scene.Game.IsPlaying);
        Assert.True(Body(scene, "player").isKinematic);
        Assert.Single(EngineLoop.Objects, o => o.name == "WinEffect(Clone)");
        scene.Run("step 80");
        Assert.Contains("rank screen: 第1名", scene.Show());
    }

    [Fact]
    public void ACarIsRemovedOnlyOnceAndOnlyDuringARound()
    {
        var scene = Launch.Start();
        // A fall outside a round leaves the car active.
        scene.Run("fall 1");
        Assert.True(Rival(scene).activeSelf);
        scene.Run("click MainUI OnClickStartGame", "fall 1", "fall 1");
        Rival(scene).SetActive(true);
        // Two falls removed rival 1 once; set active again at y -4, it is removed again after one
        // step, so there are two death effects in all.
        Rival(scene).transform.position = new Vector3(0, -4, 24);
        scene.Run("step 1");
        Assert.False(Rival(scene).activeSelf);
        Assert.Equal(2, EngineLoop.Objects.Count(o => o.name == "DeathEffect(Clone)"));
    }

    [Fact]
    public void InterstitialsKeepTheirSpacing()
    {
        var scene = Launch.Start();
        PlayRound(scene, false);
        scene.Run("click GameOverUI OnClickSkip");
        PlayRound(scene, false);
        // The second loss's interstitial is held back by the spacing, so the log has a single show
        // line.
        Assert.Single(Launch.Log.Split('\n'), line => line == "IronSource showInterstitial");
        scene.Run("click GameOverUI OnClickReward3");
        // OnClickReward3 moves the next allowed interstitial to 60 seconds from now.
        Assert.Equal(Time.time + 60, scene.Game.NextCanShowInterstitialTime, 3);
        scene.Run("step 3000");
        PlayRound(scene, false);
        // After 3000 steps the spacing has passed, and the next loss shows another one.
        Assert.Equal(2, Launch.Log.Split('\n').Count(line => line == "IronSource showInterstitial"));
    }

    [Fact]
    public void RankScreenShowsPrizeAndFillsTheBar()
    {
        var scene = Launch.Start();
        // Three rivals out before the player gives rank 4; at 76 steps the bar has not started
        // filling.
        scene.Run("click MainUI OnClickStartGame", "fall 1", "fall 2", "fall 3", "fall player", "step 76");
        Assert.InRange(scene.Rank.CarProgress.size, 0, 0.01f);
        scene.Run("step 74");
        Assert.InRange(scene.Rank.CarProgress.size, 0.333f, 0.34f);
        // One round of progress out of three shows as 0.34 and 33.33%, with 30 gold offered and a
        // triple-gold ad.
        Assert.Contains("rank screen: 第4名, bar 0.34 33.33%, button 单倍领取, gold x30, triple gold ad\n", scene.Show());
        scene.Run("click GameOverUI OnClickSkip");
        PlayRound(scene, false);
        // A second loss fills two thirds, and at rank 7 the gold and ad rows are hidden and the
        // button text changes.
        Assert.Contains("rank screen: 第7名, bar 0.67 66.67%, button 返回主页, gold row hidden, ad row hidden\n", scene.Show());
        LocalDataManager.instance.CarProgress = 4;
        // Setting 4 reads back as 3.
        Assert.Equal(3, LocalDataManager.instance.CarProgress);
    }

    [Fact]
    public void SingleAndTripleClaimsPayAndResetToTheMenu()
    {
        var scene = Launch.Start();
        PlayRound(scene, true);
        // The single claim after a win pays 60, taking gold from 100 to 160.
        scene.Run("click GameOverUI OnClickRewardSkip");
        Assert.Equal(160, LocalDataManager.instance.Gold);
        Assert.Contains("menu: open", scene.Show());
        Assert.DoesNotContain("rank screen", scene.Show());
        Assert.All(new[] { "player", "1", "6" }, car => Assert.True(Body(scene, car).isKinematic && scene.CarObject(car).activeSelf));
        PlayRound(scene, true);
        scene.Run("click GameOverUI OnClickReward3");
        // The triple claim pays 3 × 60 = 180, taking gold from 160 to 340.
        Assert.Equal(340, LocalDataManager.instance.Gold);
        Assert.Contains("menu: open", scene.Show());
    }

    [Fact]
    public void ThirdRoundOffersASkinThatTheVideoUnlocks()
    {
        var scene = Launch.Start();
        PlayRound(scene, false);
        scene.Run("click GameOverUI OnClickSkip");
        PlayRound(scene, false);
        scene.Run("click GameOverUI OnClickSkip");
        PlayRound(scene, false);
        // The third loss brings progress back to 0 and offers a skin on the rank screen.
        Assert.Equal(0, LocalDataManager.instance.CarProgress);
        // A sprite name such as Car_12(Clone) splits on '_' and '(' into Car, 12 and Clone), so
        // index 1 is the skin number.
        int skin = int.Parse(scene.Rank.CarImage.sprite.name.Split('_', '(')[1]);
        Assert.InRange(skin, 4, 33);
        Assert.Contains("skin offer", scene.Show());

        scene.Run("click GameOverUI OnClickRewardGet");
        Assert.Equal(skin, LocalDataManager.instance.SkinId);
        // The unlocked skin counts as fully paid, with useGold equal to its CostGold.
        Assert.Equal(ConfigManager.instance.GetSkinConfigById(skin).CostGold, LocalDataManager.instance.getSkinDataById(skin).useGold);
        Assert.Contains($"model Car_{skin}(Clone)", scene.Show().Split('\n').First(line => line.StartsWith("car player")));
        Assert.Contains("menu: open", scene.Show());
        Assert.DoesNotContain("Exception", Launch.Log);
    }
}
