using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The game and the engine stand-in keep their state in statics, as Unity's scripts do.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the program as the start does, each time as a new process would.</summary>
public static class Launch
{
    static StringWriter log;

    /// <summary>Everything written to the log since the launch.</summary>
    public static string Log { get { return log.ToString(); } }

    public static Scene Start(string prefsFile = null)
    {
        foreach (var type in typeof(GameManager).Assembly.GetTypes().Where(t => !t.Name.StartsWith("<")))
        {
            // Collections and the like start empty, everything else at its default.
            foreach (var field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!field.IsLiteral && !field.IsInitOnly)
                    field.SetValue(null, field.FieldType.Namespace == "System.Collections.Generic" || field.FieldType == typeof(System.Random)
                        ? Activator.CreateInstance(field.FieldType) : null);
        }
        log = new StringWriter();
        Console.SetOut(log);
        var scene = Scene.Load(prefsFile ?? Path.GetTempFileName());
        EngineLoop.Step();
        return scene;
    }

    public static void Run(this Scene scene, params string[] commands)
    {
        foreach (var command in commands)
            scene.Run(command);
    }
}

public class LaunchTests
{
    [Fact]
    public void NewPlayerSeesTheMenuTheMapAndTheRivals()
    {
        var scene = Launch.Start();
        Assert.Equal(2000, ConfigManager.instance.GetSkinConfigById(39).CostGold);
        Assert.Equal(100, LocalDataManager.instance.Gold);
        Assert.Equal(331, scene.Map.MapItemTrans.Count);
        Assert.Equal(6, scene.Cars.gameObjects.Count);
        Assert.Equal(6, scene.Show().Split('\n').Count(line => System.Text.RegularExpressions.Regex.IsMatch(line, @"^car \d: .* model Car_([1-9]|[12]\d|3[0-5])\(Clone\)$")));
        Assert.Contains("menu: open, music icon on\n", scene.Show());
        Assert.Contains("初始化友盟成功", Launch.Log);

        scene.Run("step 24");
        Assert.Contains("car player: active, kinematic, pos (0.00, 1.00, 0.00), velocity (0.00, 0.00, 0.00), steer 0.0, model \n", scene.Show());
        scene.Run("step 1");
        Assert.Contains("model Car_1(Clone)", scene.Show().Split('\n').First(l => l.StartsWith("car player")));
        Assert.DoesNotContain("Exception", Launch.Log);
    }
}
