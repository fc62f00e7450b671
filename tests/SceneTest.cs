using System;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The engine's state is global, as Unity's is: each test starts a fresh scene, as a new run of
/// the game would (the scripts' static state back to its start), and ends with no script errors.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected SceneTest()
    {
        Engine.Reset();
        foreach (Type type in new[] { typeof(AdmobBanner), typeof(Interstitial) })
            type.GetField("created", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
        PlayerMovement.index = 0;
    }

    public virtual void Dispose()
    {
        Assert.Empty(Engine.Errors);
    }

    /// <summary>Runs frames until the condition holds, at most the given seconds of real time.</summary>
    protected static bool RunUntil(Func<bool> condition, float seconds)
    {
        for (float t = 0; t < seconds; t += Engine.FrameSeconds)
        {
            if (condition()) return true;
            Engine.Frame();
        }
        return condition();
    }
}
