using System.IO;
using System.Reflection;
using GameHost;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HudTests
{
    static Player Player { get { return UnityEngine.Object.FindObjectOfType<Player>(); } }
    static bool Shown(string window) { return GameObject.Find(window).GetComponent<CanvasGroup>().alpha == 1f; }
    static Text Toast { get { return GameObject.Find("Toast").GetComponent<Text>(); } }
    static Vector2 At(string name) { return Engine.ScreenPosition(GameObject.Find("HUD").transform.Find(name)); }

    // The host's Level1 on the data folder `dir` (a new one by default), entered by `start`, as PlayerTests opens it.
    static string Open(string dir = null, string start = "tap NewGame")
    {
        dir = dir ?? Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        typeof(PlayerTests).GetMethod("Open", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { dir, start });
        return dir;
    }

    [Fact]
    public void J5_DeathWindowRestartsFromTheLastSave()
    {
        Open();
        Player.Money = 800f;
        ApplicationManager.Instance.SaveGame();
        Commands.Run("frames 10");
        Player.Money = 10f;
        for (int i = 0; i < 4; i++) Commands.Run("key F10");
        Assert.True(Player.FPPlayer.Dead.Active);
        Assert.True(Shown("DeathWindow"));
        Commands.Run("tap Restart");
        Commands.Run("frames 30");
        Assert.False(Shown("DeathWindow"));
        Assert.False(Player.FPPlayer.Dead.Active);
        Assert.Equal("100%", GameObject.Find("HP").GetComponent<Text>().text);
        Assert.Equal(800f, Player.Money);
    }

    [Fact]
    public void J6_ExitInTheOptionsQuits()
    {
        Open();
        Commands.Run("tap Options");
        Assert.False(Commands.Run("tap Exit"));
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void J8_OptionsPauseAndKeepTheSensitivities()
    {
        var dir = Open();
        Commands.Run("tap Options");
        Assert.True(Shown("OptionsWindow"));
        Assert.Equal(0f, Time.timeScale);
        Commands.Run("type Sensitivity 8");
        Commands.Run("type ZoomSensitivity 2");
        Commands.Run("key Menu");
        Assert.False(Shown("OptionsWindow"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(8f, Player.MouseLookSensivity);

        Open(dir, "tap Resume");
        Assert.Equal(new Vector2(8f, 8f), Player.GetComponent<FPInput>().MouseLookSensitivity);
        Assert.Equal(2f, Player.ZoomSensivity);
    }

    [Fact]
    public void J9_DraggedButtonsComeBackAtTheNextStart()
    {
        var dir = Open();
        var run = At("Run");
        Commands.Run("tap Options");
        Commands.Run("tap EditButtons");
        Commands.Run("drag Jump 300 200");
        Commands.Run("tap SaveButtons");
        Assert.Equal(new Vector2(300f, 200f), At("Jump"));

        Open(dir, "tap Resume");
        Assert.Equal(new Vector2(300f, 200f), At("Jump"));
        Assert.Equal(run, At("Run"));
    }

    [Fact]
    public void J13_ToastsHelpSplashAndTheBackKey()
    {
        Open();
        Assert.Null(GameObject.Find("LoadingSplash"));
        EventManager.Instance.RestartGame();
        Engine.Step(1);
        Assert.NotNull(GameObject.Find("LoadingSplash"));
        Engine.Step(30);
        Assert.Null(GameObject.Find("LoadingSplash"));

        ApplicationManager.Instance.SaveGame();
        Commands.Run("tap Options");
        Assert.Equal("Game Saved", Toast.text);
        EventManager.Instance.PostMessage("Not enough money");
        Assert.Equal("Not enough money", Toast.text);
        Commands.Run("frames 90");
        Assert.Equal(0f, Toast.color.a);
        Commands.Run("key Menu");

        Commands.Run("tap Help");
        Assert.True(GameObject.Find("InputHelpText").GetComponent<Text>().enabled);
        Commands.Run("tap Inventory");
        Commands.Run("key Menu");
        Assert.False(Shown("InventoryWindow"));
        Assert.False(Shown("OptionsWindow"));
        Assert.False(Player.FPPlayer.StateEnabled("Freeze"));
    }

    [Fact]
    public void J14_PalmtopHidesTheHudUntilClosed()
    {
        Open();
        Commands.Run("tap Palmtop");
        Assert.False(UIManager.Instance.IsVisible);
        Assert.NotNull(GameObject.Find("QuestLog"));
        Assert.NotNull(GameObject.Find("Recipes"));
        Commands.Run("tap ClosePalmtop");
        Assert.True(UIManager.Instance.IsVisible);
        Commands.Run("frames 100");
        Assert.Null(GameObject.Find("Palmtop(Clone)"));
    }

    // UIManager.OpenOptions closed an open inventory without lifting the freeze it had set.
    [Fact]
    public void OptionsClosingTheInventoryLetThePlayerMove()
    {
        Open();
        Commands.Run("tap Inventory");
        Commands.Run("tap Options");
        Commands.Run("tap CloseOptions");
        Commands.Run("move 0 1 30");
        Assert.True(Player.transform.position.z > 2f);
    }

    [Fact]
    public void SellPopUpSellsAllOnlyOnYes()
    {
        Open();
        int sold = 0;
        EventManager.Instance.TryForceSell(() => sold++, 120f);
        Commands.Run("frames 1");
        Assert.True(Shown("SellPopUp"));
        Assert.Contains("120.00", GameObject.Find("Question").GetComponent<Text>().text);
        Commands.Run("tap No");
        Assert.False(Shown("SellPopUp"));
        EventManager.Instance.TryForceSell(() => sold++, 120f);
        Commands.Run("tap Yes");
        Assert.Equal(1, sold);
        Assert.False(Shown("SellPopUp"));
    }
}
