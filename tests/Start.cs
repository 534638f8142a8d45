using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds the example's scene in a save folder of its own and waits out the loading page.
/// </summary>
public static class Start
{
    public static string NewSave() => Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

    public static Scene Scene(string save = null, int seed = 1, bool android = false)
    {
        UnityEngine.Debug.Output = TextWriter.Null;
        var scene = global::Scene.Build(save ?? NewSave(), seed, android);
        scene.Wait(2.1f);
        return scene;
    }
}
