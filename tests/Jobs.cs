using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Jobs
{
    public Jobs()
    {
        SceneManager.LoadScene(0);
        Directory.CreateDirectory("C:/money");
    }

    [Fact]
    public void MenuReadsSavedProgress()
    {
        File.WriteAllBytes("C:/money/money", new byte[] { 255, 45 });
        File.WriteAllBytes("C:/money/weapons", new byte[] { 1, 2, 1, 2 });
        var platform = new GameObject("Platform");
        platform.transform.Rotate(0, 30, 0);
        Options.platformRotation = platform.transform.rotation;
        var menu = new GameObject("MainMenu").AddComponent<MainMenu>();
        menu.platform = new GameObject("Platform");
        Engine.Frame(0.1f);
        Assert.Equal(300, Money.currency);
        Assert.Equal(new[] { true, false, true, false }, ChooseWeapon.bougth);
        Assert.Equal(Options.platformRotation, menu.platform.transform.rotation);
    }
}
