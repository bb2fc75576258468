/*
 * Starts at the main menu through Game.Start and checks its buttons and kept settings. Resume
 * keeps the autosave, New Game clears the saves, and Quit ends the run. Language and graphics
 * choices survive a restart over the same folder, and a button opens a page.
 */
using System.IO;
using GameHost;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
    [Fact]
    public void MainMenuStartsResumesAndQuits()
    {
        var dir = Game.Start();
        // A marker file in autosave shows which button keeps the old save and which wipes it.
        var kept = Directory.CreateDirectory(Path.Combine(dir, "autosave")).FullName + "/kept";
        File.WriteAllText(kept, "");
        Game.Run("tap Resume");
        Engine.Step(30);
        Assert.Equal(Scenes.Level1, SceneManager.GetActiveScene().name);
        Assert.True(File.Exists(kept));

        // Game.Start with the same folder restarts the menu over the files of the previous run.
        Game.Start(dir);
        Directory.CreateDirectory(Path.Combine(dir, "Data"));
        Game.Run("tap NewGame");
        Assert.False(File.Exists(kept));
        // New Game removes the autosave contents and the Data folder, and shows a Loading object
        // before the level is up.
        Assert.False(Directory.Exists(Path.Combine(dir, "Data")));
        Assert.NotNull(GameObject.Find("Loading"));
        Engine.Step(30);
        Assert.Equal(Scenes.Level1, SceneManager.GetActiveScene().name);

        Game.Start(dir);
        // Quit makes Game.Run return false.
        Assert.False(Game.Run("tap Quit"));
    }

    [Fact]
    public void LanguageSwitchChangesTextsAndIsKept()
    {
        var dir = Game.Start();
        Assert.Equal("Main menu", Game.Text("Title"));
        Game.Run("tap Russian");
        Assert.Equal("Главное меню", Game.Text("Title"));
        Game.Start(dir);
        Assert.Equal("Главное меню", Game.Text("Title"));
        Game.Run("tap English");
        Assert.Equal("Main menu", Game.Text("Title"));
    }

    [Fact]
    public void GraphicsSettingsAreKeptAndFollowed()
    {
        var dir = Game.Start();
        // The default width, frame rate and full detail are checked before any choice is made.
        Assert.Equal(1024, Screen.width);
        Assert.Equal(30, Application.targetFrameRate);
        Assert.NotNull(GameObject.Find("Effects"));
        Assert.NotNull(GameObject.Find("HighDetail"));
        Game.Run("tap GraphicsLow");
        Game.Run("tap QualityHigh");
        Assert.NotNull(GameObject.Find("LowDetail"));
        Assert.Null(GameObject.Find("HighDetail"));
        Assert.Equal(5, QualitySettings.GetQualityLevel());

        // The callback lowers the shader level before the restart; the saved choices still hold,
        // and at that level Effects is not found.
        Game.Start(dir, () => Engine.SetShaderLevel(20));
        Assert.Equal(5, QualitySettings.GetQualityLevel());
        Assert.NotNull(GameObject.Find("LowDetail"));
        Assert.Null(GameObject.Find("HighDetail"));
        Assert.Null(GameObject.Find("Effects"));
    }

    [Fact]
    public void ButtonOpensTheUrl()
    {
        Game.Start();
        Game.Run("tap Site");
        Engine.Step(10);
        Assert.Equal("https://example.com/", Engine.LastOpenedURL);
    }
}
