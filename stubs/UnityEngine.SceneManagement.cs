// Part of the plain stand-in for the Unity engine (see UnityEngine.cs): the scenes, one builder a build index.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement;

public struct Scene
{
    public int buildIndex;
}

public static class SceneManager
{
    public static readonly List<Action> Builders = new();
    static int active, pending = -1;

    public static int sceneCountInBuildSettings => Builders.Count;
    public static Scene GetActiveScene() => new() { buildIndex = active };
    public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;

    // At the end of a frame, when the scene is in the build: all that is not kept goes, the builder
    // runs, then Awake, then Start.
    internal static void Apply()
    {
        if (pending >= 0 && pending < Builders.Count)
        {
            active = pending;
            Engine.Objects.RemoveAll(o => o.destroyed |= !o.kept);
            int first = Engine.Objects.Count;
            Builders[active]();
            Engine.Objects.Skip(first).Where(o => o.activeInHierarchy).ToList().ForEach(o => o.Send("Awake"));
            Engine.Call("Start", false);
        }
        pending = -1;
    }
}
