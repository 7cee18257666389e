using UnityEngine;
using Xunit;

// The stand-in's scene and clock are static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty scene and builds the example's scene in it.</summary>
public abstract class SceneTest
{
    protected const string Block = "<Mouse>/rightButton", Attack = "<Mouse>/leftButton", Switch = "<Keyboard>/q";
    protected readonly Scene S;

    protected SceneTest()
    {
        StandIn.Clear();
        S = new Scene();
    }

    protected static void Run(float seconds) => Scene.Run(seconds);

    protected static void Click(string bindingPath)
    {
        StandIn.Press(bindingPath);
        StandIn.Release(bindingPath);
    }
}
