/*
 * Builds the game's objects in code, wires their components' public fields, and lets typed
 * commands and a text report take the place of touch input and the screen. Load must run first: it
 * points PlayerPrefs at the given file and creates every object. No script's Awake or Start runs
 * until the first EngineLoop.Step. Run splits a command into words, then either sets Input or
 * sends a message to an object, and steps the loop where the scripts need a frame to see the
 * input. Show reads only what the scripts have set on these objects: views, texts, car bodies,
 * camera and tiles.
 */
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Vehicles.Car;

/// <summary>
/// The game's one scene as Unity would load it: its objects, their components and the values the
/// scene gives their public fields. Prefabs sit under an inactive holder, so only their clones run.
/// Run hands a typed command to the scripts; Show prints what the screen shows.
/// </summary>
public class Scene
{
    public GameManager Game;
    public CarController Player;
    public CarsManager Cars;
    public MapManager Map;
    public MainUI Menu;
    public ShopUI Shop;
    public GameOverUI Rank;
    public CameraController Camera;
    public PlaneCollider Below;

    public static Scene Load(string prefsFile)
    {
        // Setting the path drops any cached values, so the next PlayerPrefs read loads this file;
        // a file that does not exist reads as having no keys.
        PlayerPrefs.FilePath = prefsFile;
        Screen.width = 1080;
        var s = new Scene();
        var prefabs = Make("Prefabs");
        // Children of this holder are never in play: their activeInHierarchy is false, so Step
        // skips them. Instantiate copies each object's own active flag and leaves the clone
        // without a parent, so a clone of WinEffect or MapItem is active and is awoken at once.
        prefabs.SetActive(false);

        Make("ConfigManager").AddComponent<ConfigManager>();
        Make("UmengManager").AddComponent<UmengManager>();
        s.Game = Make("GameManager").AddComponent<GameManager>();
        s.Game.winEffect = Make("WinEffect", prefabs);
        s.Game.DeathEffect = Make("DeathEffect", prefabs);

        var tile = Make("MapItem", prefabs);
        var mapItem = tile.AddComponent<MapItem>();
        mapItem.body = Add<Renderer>("body", tile).transform;
        mapItem.plane = Make("plane", tile).transform;
        // The clip is registered under MapItemHide so that animation["MapItemHide"] finds it; the
        // Animation indexer throws for a name that was never added.
        tile.AddComponent<Animation>().AddClip(new AnimationClip { name = "MapItemHide" }, "MapItemHide");
        tile.AddComponent<Collider>();
        s.Map = Make("MapManager").AddComponent<MapManager>();
        s.Map.RoundMax = 10;
        s.Map.Radius = 4;
        s.Map.Zero_OBJ = tile;

        var rival = Car("Car", prefabs, Vector3.zero);
        rival.AddComponent<AiController>().ViewR = 40;
        s.Cars = Make("CarsManager").AddComponent<CarsManager>();
        s.Cars.carPrefab = rival;
        // The corners of ring 6, each car facing the centre.
        for (int j = 0; j < 6; j++)
        {
            float angle = 60 * j;
            // For j = 1 the angle is 60 degrees: x = sin 60° × 24 ≈ 20.78 and z = cos 60° × 24 =
            // 12, so every corner lies 24 units from the centre at height 1.
            s.Cars.vector3s.Add(new Vector3(Mathf.Sin(angle * Mathf.Deg2Rad) * 24, 1, Mathf.Cos(angle * Mathf.Deg2Rad) * 24));
            // Yaw is the angle plus 180: the car at j = 0 sits at (0, 1, 24) with yaw 180, so its
            // forward points along -z, toward the origin.
            s.Cars.angles.Add(new Vector3(0, angle + 180, 0));
        }

        // Unlike the rival prefab, which is built the same way, the player's car has no parent, so
        // it is in play from the first Step.
        var player = Car("UserCar", null, new Vector3(0, 1, 0));
        player.AddComponent<UserCarController>();
        s.Player = player.GetComponent<CarController>();
        s.Game.user_car = s.Player;
        s.Game.carsManager = s.Cars;
        s.Camera = Make("Main Camera", null, new Vector3(6, 12, -24)).AddComponent<CameraController>();
        // A child of the car, so its world position follows the car on every read: with the car at
        // (0, 1, 0) and no rotation it is at (0, 11, -15).
        s.Camera.root_trans = Make("CameraRoot", player, new Vector3(0, 10, -15)).transform;
        s.Camera.target = player.transform;
        // Sits at height -5, the height that the fall command moves a car to before it sends this
        // object OnTriggerEnter.
        s.Below = Add<Collider>("PlaneCollider", null, new Vector3(0, -5, 0)).gameObject.AddComponent<PlaneCollider>();

        var menuView = Make("view", Make("MainUI"));
        // MainUI sits on the parent of view. Show finds the view again with transform.Find("view")
        // on the component, so this child and those of ShopUI and GameOverUI must keep that name.
        s.Menu = menuView.transform.parent.gameObject.AddComponent<MainUI>();
        s.Menu.MusicOpen = Make("MusicOpen", menuView);
        s.Menu.MusicClose = Make("MusicClose", menuView);

        var item = Make("SkinItem", prefabs);
        var skinItem = item.AddComponent<SkinItem>();
        skinItem.car_image = Add<Image>("car_image", item);
        skinItem.LockImage = Make("LockImage", item);
        skinItem.Gold = Add<Text>("Gold", item);
        skinItem.UseSkin = Make("UseSkin", item);
        // Hidden in the prefab, so each cloned shop item starts with it hidden too, because clones
        // copy the active flag.
        skinItem.UseSkin.SetActive(false);
        var shopView = Make("view", Make("ShopUI"));
        // The shop and rank views start closed; Show prints their sections only while a script has
        // set the view active.
        shopView.SetActive(false);
        s.Shop = shopView.transform.parent.gameObject.AddComponent<ShopUI>();
        s.Shop.prefab = item;
        s.Shop.content = Make("content", shopView).transform;
        s.Shop.GoldText = Add<Text>("GoldText", shopView);

        var rankView = Make("view", Make("GameOverUI"));
        rankView.SetActive(false);
        s.Rank = rankView.transform.parent.gameObject.AddComponent<GameOverUI>();
        s.Rank.RankText = Add<Text>("RankText", rankView);
        s.Rank.CarProgress = Add<Scrollbar>("CarProgress", rankView);
        s.Rank.CarProgressText = Add<Text>("CarProgressText", rankView);
        s.Rank.Gold = Make("Gold", rankView);
        // GoldText is a child of the Gold row, so hiding the row hides its text too; Show checks
        // the row's own flag.
        s.Rank.GoldText = Add<Text>("GoldText", s.Rank.Gold);
        s.Rank.Reward3 = Make("Reward3", rankView);
        s.Rank.NormalReward = Add<Text>("NormalReward", rankView);
        s.Rank.RewardCar = Make("RewardCar", rankView);
        s.Rank.CarImage = Add<Image>("CarImage", s.Rank.RewardCar);
        return s;
    }

    /// <summary>
    /// SetParent keeps the world position, which is then overwritten. The given position is
    /// therefore always relative to the parent, or to the world when parent is null.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, Vector3 localPosition = default)
    {
        var gameObject = new GameObject(name);
        gameObject.transform.SetParent(parent?.transform);
        gameObject.transform.localPosition = localPosition;
        return gameObject;
    }

    static T Add<T>(string name, GameObject parent, Vector3 localPosition = default) where T : Component, new()
    {
        return Make(name, parent, localPosition).AddComponent<T>();
    }

    /// <summary>
    /// Every car gets the tag Car, a kinematic Rigidbody, a Collider and four grounded wheels, so a
    /// jump works at once, until the air command clears the wheels. Wheels 0 and 1 are the pair
    /// that CarController steers; 2 and 3 are the pair it brakes.
    /// </summary>
    static GameObject Car(string name, GameObject parent, Vector3 position)
    {
        var car = Make(name, parent, position);
        car.tag = "Car";
        car.AddComponent<Rigidbody>().isKinematic = true;
        car.AddComponent<Collider>();
        var controller = car.AddComponent<CarController>();
        for (int i = 0; i < 4; i++)
        {
            controller.m_WheelColliders[i] = Add<WheelCollider>("Wheel" + i, car);
            controller.m_WheelColliders[i].isGrounded = true;
        }
        return car;
    }

    /// <summary>The player's car ("player") or rival 1 to 6.</summary>
    public GameObject CarObject(string which)
    {
        // "1" picks gameObjects[0]. A word that is not a number throws FormatException. A number
        // past the list throws ArgumentOutOfRangeException, which is an ArgumentException, so the
        // start reports both rather than stopping.
        return which == "player" ? Player.gameObject : Cars.gameObjects[int.Parse(which) - 1];
    }

    public GameObject Tile(string name)
    {
        // First throws InvalidOperationException when no tile has the name, and the start reports
        // that as a failed command.
        return Map.MapItemTrans.First(t => t.name == name).gameObject;
    }

    public void Run(string command)
    {
        // A blank command would leave words empty and make words[0] throw; the start skips blank
        // lines. A missing second word throws IndexOutOfRangeException, which is also reported.
        var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words[0])
        {
            case "step":
                // step 3 runs three frames, 0.06 s of game time; a count of 0 or less runs none.
                for (int i = int.Parse(words[1]); i > 0; i--)
                    EngineLoop.Step();
                break;
            case "click":
                // Searches every object in creation order, prefabs and inactive objects included.
                // A name used more than once, such as view, finds the first one created.
                EngineLoop.Objects.First(o => o.name == words[1]).SendMessage(words[2]);
                break;
            case "item":
                // Counts from 1: item 1 is the content's first child.
                Shop.content.GetChild(int.Parse(words[1]) - 1).gameObject.SendMessage("OnClickItem");
                break;
            case "press":
            case "move":
                // Only x is set. press marks the button as held and down; down and up are cleared
                // at the end of the Step, so the scripts see them in exactly this frame. move
                // leaves the button as it was.
                Input.mousePosition = new Vector3(float.Parse(words[1]), 0, 0);
                if (words[0] == "press")
                    Input.SetMouseButton(true);
                EngineLoop.Step();
                break;
            case "release":
                // With the button held this gives an up for one frame; release without an earlier
                // press changes nothing.
                Input.SetMouseButton(false);
                EngineLoop.Step();
                break;
            case "escape":
                Input.SetKeyDown(KeyCode.Escape);
                EngineLoop.Step();
                break;
            case "pause":
            case "resume":
                // No frame is stepped: every behaviour in play gets OnApplicationPause at once,
                // with true for pause and false for resume.
                EngineLoop.Broadcast("OnApplicationPause", words[0] == "pause");
                break;
            case "quit":
                // Quit only sets a flag. This Step then sends OnApplicationQuit and sets HasQuit,
                // which ends the start's read loop.
                Application.Quit();
                EngineLoop.Step();
                break;
            case "touch":
                // touch 2 X sends OnTriggerEnter to the tile named X with rival 2's Collider, as
                // physics would when the car reaches the tile.
                Tile(words[2]).SendMessage("OnTriggerEnter", CarObject(words[1]).GetComponent<Collider>());
                break;
            case "fall":
                var car = CarObject(words[1]).transform;
                // Keeps x and z and drops the car to the catcher's height before sending the
                // trigger.
                car.position = new Vector3(car.position.x, -5, car.position.z);
                Below.gameObject.SendMessage("OnTriggerEnter", car.GetComponent<Collider>());
                break;
            case "air":
            case "ground":
                foreach (var wheel in CarObject(words[1]).GetComponent<CarController>().m_WheelColliders)
                    wheel.isGrounded = words[0] == "ground";
                break;
            case "show":
                // Nothing to run; the start prints the screen after every command.
                break;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                break;
        }
    }

    public string Show()
    {
        // Time advances 0.02 per Step, so after the start's first Step it reads 0.02.
        var s = new StringBuilder($"time {Time.time:F2}\n");
        if (Menu.transform.Find("view").gameObject.activeSelf)
            s.AppendLine("menu: open, music icon " + (Menu.MusicOpen.activeSelf ? "on" : "off") + (Menu.MusicClose.activeSelf ? ", music-off icon" : ""));
        if (Shop.transform.Find("view").gameObject.activeSelf)
        {
            s.Append("shop: open, gold " + Shop.GoldText.text + "; items:");
            for (int i = 0; i < Shop.content.childCount; i++)
            {
                var item = Shop.content.GetChild(i).GetComponent<SkinItem>();
                s.Append($" [{i + 1} {item.car_image.sprite?.name} {item.Gold.text}{(item.LockImage.activeSelf ? " locked" : "")}{(item.UseSkin.activeSelf ? " in-use" : "")}]");
            }
            s.AppendLine();
        }
        if (Rank.transform.Find("view").gameObject.activeSelf)
        {
            s.Append($"rank screen: {Rank.RankText.text}, bar {Rank.CarProgress.size:F2} {Rank.CarProgressText.text}, button {Rank.NormalReward.text}");
            s.Append(Rank.Gold.activeSelf ? ", gold " + Rank.GoldText.text : ", gold row hidden");
            s.Append(Rank.Reward3.activeSelf ? ", triple gold ad" : ", ad row hidden");
            s.AppendLine(Rank.RewardCar.activeSelf ? ", skin offer " + Rank.CarImage.sprite?.name : "");
        }
        // Runs one past the rival count: i = 0 is the player and i = k is rival k, the same
        // numbering that CarObject uses.
        for (int i = 0; i <= Cars.gameObjects.Count; i++)
        {
            var car = i == 0 ? Player.gameObject : Cars.gameObjects[i - 1];
            // The model shown is the first child whose name starts with Car_; when there is none,
            // an empty name is printed.
            var model = Enumerable.Range(0, car.transform.childCount).Select(car.transform.GetChild).FirstOrDefault(c => c.name.StartsWith("Car_"));
            var body = car.GetComponent<Rigidbody>();
            s.AppendLine($"car {(i == 0 ? "player" : i.ToString())}: {(car.activeSelf ? "active" : "out")}, {(body.isKinematic ? "kinematic" : "released")}, "
                + $"pos {car.transform.position}, velocity {body.velocity}, steer {car.GetComponent<CarController>().m_WheelColliders[0].steerAngle:F1}, model {model?.name}");
        }
        s.AppendLine($"camera: pos {Camera.transform.position}, angles {Camera.transform.eulerAngles}");
        // A tile counts as dropping while its Animation plays; Play sets that state until Stop is
        // called.
        s.Append($"map: {Map.MapItemTrans.Count} tiles, {Map.MapItemTrans.Count(t => t.GetComponent<Animation>().isPlaying)} dropping");
        return s.ToString();
    }
}
