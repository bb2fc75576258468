/*
 * Plays the level and drives the HUD through GameHost commands to check death and restart, the
 * options window and its pause, moved buttons, toasts, the loading splash and the palmtop. At
 * gives a HUD child's screen position, so a dragged button can be compared with where it was
 * dropped. Tests that need persistence play again from the folder the first Play returned.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HudTests
{
    static Vector2 At(string name) { return Engine.ScreenPosition(GameObject.Find("HUD").transform.Find(name)); }

    [Fact]
    public void DeathWindowRestartsFromTheLastSave()
    {
        Game.Play();
        Player.Instance.Money = 800f;
        ApplicationManager.Instance.SaveGame();
        Game.Run("frames 10");
        Player.Instance.Money = 10f;
        // Four F10 presses are enough to kill the player here.
        for (int i = 0; i < 4; i++) Game.Run("key F10");
        Assert.True(Player.Instance.FPPlayer.Dead.Active);
        Assert.True(Game.Shown("DeathWindow"));
        Game.Run("tap Restart");
        Game.Run("frames 30");
        Assert.False(Game.Shown("DeathWindow"));
        Assert.False(Player.Instance.FPPlayer.Dead.Active);
        Assert.Equal("100%", Game.Text("HP"));
        // The restart reloads the save, so the money is the saved 800, not the 10 set after it.
        Assert.Equal(800f, Player.Instance.Money);

        // Restarted under the options' pause: the reload goes on in real time.
        for (int i = 0; i < 4; i++) Game.Run("key F10");
        Game.Run("tap Options", "tap Restart", "frames 30");
        Assert.False(Player.Instance.FPPlayer.Dead.Active);
    }

    [Fact]
    public void ExitInTheOptionsQuits()
    {
        Game.Play();
        Game.Run("tap Options");
        // Run reports false for the tap on Exit, and the engine records that quitting was asked.
        Assert.False(Game.Run("tap Exit"));
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void OptionsPauseCloseTheInventoryAndKeepTheSensitivities()
    {
        var dir = Game.Play();
        Game.Run("tap Inventory", "tap Options");
        Assert.True(Game.Shown("OptionsWindow"));
        Assert.False(Game.Shown("InventoryWindow"));
        // The options pause the game by stopping time.
        Assert.Equal(0f, Time.timeScale);
        Game.Run("type Sensitivity 8", "type ZoomSensitivity 2", "key Menu");
        Assert.False(Game.Shown("OptionsWindow"));
        // Closing with the Menu key brings time back to 1 and keeps the typed sensitivity.
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(8f, Player.Instance.MouseLookSensivity);
        // OpenOptions closed the inventory without lifting the freeze it had set.
        Game.Run("move 0 1 30");
        // Thirty frames of forward input must carry the player past z = 2, which a freeze left in
        // place would prevent.
        Assert.True(Player.Instance.transform.position.z > 2f);

        // Settings outlive a new game's wipe of the save.
        Game.Play(dir);
        // One typed value sets both look axes to 8.
        Assert.Equal(new Vector2(8f, 8f), Player.Instance.GetComponent<FPInput>().MouseLookSensitivity);
        Assert.Equal(2f, Player.Instance.ZoomSensivity);
    }

    [Fact]
    public void DraggedButtonsComeBackAtTheNextStart()
    {
        var dir = Game.Play();
        var run = At("Run");
        Game.Run("tap Options", "tap EditButtons", "drag Jump 300 200", "tap SaveButtons");
        Assert.Equal(new Vector2(300f, 200f), At("Jump"));

        Game.Play(dir, "tap Resume");
        Assert.Equal(new Vector2(300f, 200f), At("Jump"));
        // A button that was not dragged keeps its first place after the restart.
        Assert.Equal(run, At("Run"));

        // A layout saved before the last button came: the rest follow it, and the whole layout is saved again.
        var saved = PlayerSaveManager.GetSettings<SerializableRectTransform[]>("buttonsPosition");
        // Dropping the last entry gives a layout one button short.
        System.Array.Resize(ref saved, saved.Length - 1);
        PlayerSaveManager.UpdateSettings("buttonsPosition", saved);
        Game.Play(dir, "tap Resume");
        Assert.Equal(new Vector2(300f, 200f), At("Jump"));
        Game.Run("tap Options", "tap EditButtons", "tap SaveButtons");
        // Saving again writes one entry per button, so the count is back to the full length.
        Assert.Equal(saved.Length + 1, PlayerSaveManager.GetSettings<SerializableRectTransform[]>("buttonsPosition").Length);
    }

    [Fact]
    public void ToastsHelpSplashAndTheBackKey()
    {
        Game.Play();
        Assert.Null(GameObject.Find("LoadingSplash"));
        EventManager.Instance.RestartGame();
        // The splash appears one frame after a restart and is gone within thirty more.
        Engine.Step(1);
        Assert.NotNull(GameObject.Find("LoadingSplash"));
        Engine.Step(30);
        Assert.Null(GameObject.Find("LoadingSplash"));

        ApplicationManager.Instance.SaveGame();
        Game.Run("tap Options");
        Assert.Equal("Game Saved", Game.Text("Toast"));
        EventManager.Instance.PostMessage("Not enough money");
        Assert.Equal("Not enough money", Game.Text("Toast"));
        Game.Run("frames 90");
        // After 90 frames the toast has faded to a fully clear colour.
        Assert.Equal(0f, Game.Find<Text>("Toast").color.a);
        Game.Run("key Menu");

        Game.Run("tap Help");
        Assert.True(Game.Find<Text>("InputHelpText").enabled);
        // One Menu press closes the inventory and the options together and lifts the freeze.
        Game.Run("tap Inventory", "key Menu");
        Assert.False(Game.Shown("InventoryWindow"));
        Assert.False(Game.Shown("OptionsWindow"));
        Assert.False(Player.Instance.FPPlayer.StateEnabled("Freeze"));
    }

    [Fact]
    public void PalmtopHidesTheHudUntilClosed()
    {
        Game.Play();
        Game.Run("tap Palmtop");
        Assert.False(UIManager.Instance.IsVisible);
        Assert.NotNull(GameObject.Find("QuestLog"));
        Assert.NotNull(GameObject.Find("Recipes"));
        Game.Run("tap ClosePalmtop");
        Assert.True(UIManager.Instance.IsVisible);
        // The palmtop object may outlive the close by some frames, so the check waits up to 100 of
        // them.
        Game.Until(() => GameObject.Find("Palmtop(Clone)") == null, 100);
        Assert.Null(GameObject.Find("Palmtop(Clone)"));
    }
}
