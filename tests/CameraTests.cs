using System.Reflection;
using UnityEngine;
using Xunit;

// the engine's state is static: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class CameraTests
{
    [Fact]
    public void CameraMovesTowardItsStartTargetAtItsSpeedFrameByFrame()
    {
        var camera = new GameObject("BasicCamera");
        camera.transform.position = new Vector3(0, 10, -20);
        var basicCamera = camera.AddComponent<BasicCamera>();
        typeof(BasicCamera).GetField("speed", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(basicCamera, 5f);

        for (int frame = 0; frame < 10; frame++)
        {
            var before = camera.transform.position;
            Engine.RunFrame();
            Assert.Equal(Vector3.MoveTowards(before, new Vector3(-1.06f, 17f, -14.38f), 5 * 0.02f), camera.transform.position);
        }
    }
}
