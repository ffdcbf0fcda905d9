/*
 * Each test launches afresh and then drives one part outside the round flow: the camera after ten
 * steps, the analytics and quit log lines, asset loading, the car sound clips, the trigger
 * bookkeeping of AiView and MapItemCollider, and Car.setDir. Components built here with new
 * GameObject get their fields set by hand instead of from the scene.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class OtherJobsTests
{
    [Fact]
    public void CameraEasesAfterTheAnchorAndLooksAtTheCar()
    {
        var scene = Launch.Start();
        var camera = scene.Camera.transform;
        scene.Run("step 10");
        Assert.True(camera.position.x < 6 && camera.position.z > -24 && camera.position.y == 12);
        var toCar = Vector3.Normalize(scene.Player.transform.position - camera.position);
        // The camera's forward and the unit vector from the camera to the player must agree within
        // 1e-4, so by this step the camera already faces the car.
        Assert.True(Vector3.Distance(camera.forward, toCar) < 1e-4f);
    }

    [Fact]
    public void AnalyticsFollowSkinsPauseResumeAndEscape()
    {
        var scene = Launch.Start();
        scene.Run("click MainUI OnClickShopBtn", "item 3", "pause", "resume", "escape");
        var expected = new[] { "Umeng event use_skin skin_3", "Umeng onPause", "Umeng onResume", "Umeng finish level your level ID", "Application.Quit", "Umeng onKillProcess" };
        // Only lines starting with Umeng or Application are kept, in log order, so the check also
        // fixes that escape logs the finished level and Application.Quit before onKillProcess.
        Assert.Equal(expected, Launch.Log.Split('\n').Where(line => line.StartsWith("Umeng") || line.StartsWith("Application")));
        Assert.True(EngineLoop.HasQuit);
    }

    [Fact]
    public void AssetBundlesLoad()
    {
        Launch.Start();
        AssetManager.Instance.InitAsset();
        // Unity objects convert to bool, so this is true only when both loaded assets exist.
        Assert.True(AssetManager.Instance.CarModel && AssetManager.Instance.CarSkinUI);
    }

    [Fact]
    public void CarSoundsPausePlayAndStop()
    {
        Launch.Start();
        var music = new GameObject("Music").AddComponent<MusicController>();
        music.clip_start = new GameObject("start").AddComponent<AudioSource>();
        music.clip_move = new GameObject("move").AddComponent<AudioSource>();
        music.clip_piaoyi = new GameObject("piaoyi").AddComponent<AudioSource>();
        music.clip_start.Play();
        music.clip_move.Play();
        music.PlayCarPiaoYi();
        Assert.True(music.clip_piaoyi.isPlaying);
        // A jump stops all three clips; the first landing brings back the start clip, and a later
        // landing brings back the move clip instead.
        music.CarJump();
        Assert.False(music.clip_start.isPlaying || music.clip_move.isPlaying || music.clip_piaoyi.isPlaying);
        music.CarDown();
        Assert.True(music.clip_start.isPlaying && !music.clip_move.isPlaying);
        music.CarJump();
        music.CarDown();
        Assert.True(music.clip_move.isPlaying && !music.clip_start.isPlaying);
        music.PlayCarPiaoYi();
        music.StopCarPiaoYi();
        Assert.False(music.clip_piaoyi.isPlaying);
    }

    [Fact]
    public void TriggerListsAndCarDirection()
    {
        var scene = Launch.Start();
        var tile = scene.Tile("MapItem_3").GetComponent<Collider>();
        var car = scene.CarObject("player").GetComponent<Collider>();
        var view = new GameObject("AiView").AddComponent<AiView>();
        view.gameObject.SendMessage("OnTriggerEnter", tile);
        view.gameObject.SendMessage("OnTriggerEnter", tile);
        view.gameObject.SendMessage("OnTriggerEnter", car);
        // Entering the same tile twice keeps one entry, and the car's collider is not added at
        // all.
        Assert.Equal(new[] { tile.transform }, view.views);
        view.gameObject.SendMessage("OnTriggerExit", tile);
        Assert.Empty(view.views);

        var map = new GameObject("MapItemCollider").AddComponent<MapItemCollider>();
        var hexagon = new GameObject("hexagon").AddComponent<Collider>();
        map.gameObject.SendMessage("OnTriggerEnter", tile);
        Assert.False(map.IsInMap());
        // Only the collider on the object named hexagon makes IsInMap true; a map tile's collider
        // does not.
        map.gameObject.SendMessage("OnTriggerEnter", hexagon);
        Assert.True(map.IsInMap());
        map.gameObject.SendMessage("OnTriggerExit", hexagon);
        Assert.False(map.IsInMap());

        var body = new GameObject("Car").AddComponent<Rigidbody>();
        var mover = body.gameObject.AddComponent<Car>();
        mover.speed = 2;
        // The new Car goes through one engine step before setDir is called.
        scene.Run("step 1");
        // (3, 0, 4) normalised is (0.6, 0, 0.8), and times speed 2 that is (1.20, 0, 1.60), so the
        // velocity is the unit direction scaled by speed.
        mover.setDir(new Vector3(3, 0, 4));
        Assert.Equal("(1.20, 0.00, 1.60)", body.velocity.ToString());
    }
}
