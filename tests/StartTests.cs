using System.IO;
using GameHost;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
    static string NewFolder() { return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName; }

    // The host's main menu, as the program opens it, on the data folder `dir`.
    static string Open(string dir = null, int shaderLevel = 50)
    {
        dir = dir ?? NewFolder();
        Engine.Reset();
        // Engine.Reset calls no OnDisable: the game's static event would still call the old texts.
        Localization.LocalizationManager.OnLanguageChanged.RemoveAllListeners();
        Engine.SetShaderLevel(shaderLevel);
        Program.Start(dir, Path.Combine(dir, "app"));
        Engine.Step(2);
        return dir;
    }

    static string Text(string name) { return GameObject.Find(name).GetComponent<Text>().text; }

    [Fact]
    public void J1_MainMenuStartsResumesAndQuits()
    {
        var dir = Open();
        var kept = Directory.CreateDirectory(Path.Combine(dir, "autosave")).FullName + "/kept";
        File.WriteAllText(kept, "");
        Commands.Run("tap Resume");
        Engine.Step(30);
        Assert.Equal(Scenes.Level1, SceneManager.GetActiveScene().name);
        Assert.True(File.Exists(kept));

        Open(dir);
        Directory.CreateDirectory(Path.Combine(dir, "Data"));
        Commands.Run("tap NewGame");
        Assert.False(File.Exists(kept));
        Assert.False(Directory.Exists(Path.Combine(dir, "Data")));
        Assert.NotNull(GameObject.Find("Loading"));
        Engine.Step(30);
        Assert.Equal(Scenes.Level1, SceneManager.GetActiveScene().name);

        Open(dir);
        Assert.False(Commands.Run("tap Quit"));
    }

    [Fact]
    public void J10_LanguageSwitchChangesTextsAndIsKept()
    {
        var dir = Open();
        Assert.Equal("Main menu", Text("Title"));
        Commands.Run("tap Russian");
        Assert.Equal("Главное меню", Text("Title"));
        Open(dir);
        Assert.Equal("Главное меню", Text("Title"));
        Commands.Run("tap English");
        Assert.Equal("Main menu", Text("Title"));
    }

    [Fact]
    public void J11_GraphicsSettingsAreKeptAndFollowed()
    {
        var dir = Open();
        Assert.Equal(1024, Screen.width);
        Assert.Equal(30, Application.targetFrameRate);
        Assert.NotNull(GameObject.Find("Effects"));
        Assert.NotNull(GameObject.Find("HighDetail"));
        Commands.Run("tap GraphicsLow");
        Commands.Run("tap QualityHigh");
        Assert.NotNull(GameObject.Find("LowDetail"));
        Assert.Null(GameObject.Find("HighDetail"));
        Assert.Equal(5, QualitySettings.GetQualityLevel());

        Open(dir, 20);
        Assert.Equal(5, QualitySettings.GetQualityLevel());
        Assert.NotNull(GameObject.Find("LowDetail"));
        Assert.Null(GameObject.Find("HighDetail"));
        Assert.Null(GameObject.Find("Effects"));
    }

    [Fact]
    public void J12_ButtonOpensTheUrl()
    {
        Open();
        Commands.Run("tap Site");
        Engine.Step(10);
        Assert.Equal("https://example.com/", Engine.LastOpenedURL);
    }
}
