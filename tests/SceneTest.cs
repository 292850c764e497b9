using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a clean engine, clean preferences and clean servers, and builds its scene
// inside a loader, as the example does.
public abstract class SceneTest
{
    protected SceneTest() { GarageScene.StartServices(); }

    protected static void Load(string name, Action build)
    {
        EngineHost.AddScene(name, build);
        EngineHost.LoadScene(name);
    }

    // The garage with cars AE86 (first), E30 (won by reward), SUPRA (20 gold) and M3 (30000).
    protected static GarageScene Garage(string name = "MENU", string[] cars = null, int[] prices = null)
    {
        GarageScene scene = null;
        Load(name, () => scene = new GarageScene(cars ?? new[] { "AE86", "E30", "SUPRA", "M3" }, prices ?? new[] { 0, 0, -20, 30000 }));
        return scene;
    }

    protected static GameObject Make(string name, GameObject parent = null, string tag = "Untagged", bool active = true) { return GarageScene.Make(name, parent, tag, active); }

    protected static T Make<T>(string name, GameObject parent = null, string tag = "Untagged") where T : Component { return GarageScene.Make<T>(name, parent, tag); }

    protected static void Frame() { EngineHost.Step(); }

    protected static void Run(float seconds) { EngineHost.Run(seconds); }

    protected static void Near(float expected, float actual, float tolerance = 0.01f) { Assert.InRange(actual, expected - tolerance, expected + tolerance); }
}
