/*
 * Checks that MaterialFactory caches one material per shader name and names it with a PostFX
 * prefix. It also checks that an unknown shader throws and that Dispose destroys the cached
 * material so the next Get builds a new one. The assembly attribute turns off parallel test runs,
 * since engine state such as the pads and loaded prefabs is static.
 */
using System;
using UnityEngine;
using UnityEngine.PostProcessing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MaterialFactoryTests
{
    [Fact]
    public void OneMaterialPerShaderUntilDisposed()
    {
        var factory = new MaterialFactory();
        Material material = factory.Get("Hidden/Internal-MotionVectors");
        Assert.Same(material, factory.Get("Hidden/Internal-MotionVectors"));
        Assert.Equal("PostFX - Internal-MotionVectors", material.name);
        Assert.Throws<ArgumentException>(() => factory.Get("Hidden/NoSuchShader"));

        factory.Dispose();
        Assert.False(material);
        Assert.NotSame(material, factory.Get("Hidden/Internal-MotionVectors"));
    }
}
