using System.IO;
using UnityEngine;
using Xunit;

public class JobTests : GameTest
{
    [Fact]
    public void SaveAndLoad()
    {
        S.PointsManager.RecordPoints = 42;
        scene.SpawnPoint.transform.position = new Vector3(7, 4, 0);
        Host.Quit();
        Assert.True(File.Exists(Path.Combine(save_dir, "jhp.dat")));

        Start();
        Assert.Equal(42, S.PointsManager.RecordPoints);
        Assert.Equal("42", scene.RecordPoints.text);
        Assert.Equal(new Vector3(7, 4, 0), S.Player.transform.position);
    }
}
