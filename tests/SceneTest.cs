using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The engine's state is global, as Unity's is: each test starts a fresh scene and ends with no script errors.</summary>
public abstract class SceneTest : IDisposable
{
    protected SceneTest()
    {
        Engine.Reset();
    }

    public virtual void Dispose()
    {
        Assert.Empty(Engine.Errors);
    }
}
