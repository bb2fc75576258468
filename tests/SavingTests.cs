/*
 * Plays whole sessions through the GameHost helpers and checks what saving keeps: the player's
 * state and place after Resume, one save at a time with its toast, trips between levels through
 * the hatch passage and doors, and objects changed in a level. Each test starts with Game.Play,
 * which returns the save folder. Passing that folder back to Game.Play starts a new session over
 * the same files, so the second half of a test reads what the first half wrote.
 */
using System.IO;
using System.Linq;
using GameHost;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class SavingTests
{
    /// <summary>
    /// Counts the pick-ups still in the loaded scenes; Level1 starts with 22.
    /// </summary>
    static int PickUps() { return UnityEngine.Object.FindObjectsOfType<PickUpItem>().Length; }
    /// <summary>
    /// The audio manager's mute flag, read by name.
    /// </summary>
    static bool Muted() { return AudioManager.Instance.Get<bool>("mute"); }

    // Walks towards the passage until its link asks (walkto would walk on, frozen, for its 20 s).
    static void IntoThePassage()
    {
        Game.Run("face Passage", "move 0 1 0");
        // Waits at most 600 frames for the prompt, then stops the move so the player halts there.
        Game.Until(() => UnityEngine.Object.FindObjectOfType<Link.ModalWindow>() != null, 600);
        Game.Run("move 0 0 0");
    }

    [Fact]
    public void ResumeLoadsTheSavedLevelAtTheSavedPointWithThePlayersState()
    {
        var dir = Game.Play();
        var player = Player.Instance;
        var ground = GameObject.Find("Ground");
        Assert.Equal(22, PickUps());
        Game.Run("walkto SaveTerminal");
        Game.Run("key F10");
        Game.Run("key Flashlight");
        player.Set("money", 321f);
        float hp = 0f, energy = 0f, hunger = 0f, bleeding = 0f;
        var point = Vector3.zero;
        // The handler records the values at the moment of saving, so the checks after the load
        // compare against what was written.
        EventManager.Instance.OnSaveGame += () =>
        {
            hp = player.DamageHandler.CurrentHealth; energy = player.Get<EnergyHandler>("energyHandler").Energy;
            hunger = player.HungryHandler.HungryLevel.hungry; bleeding = player.BleedingHandler.BleedingLevel; point = player.transform.position;
        };
        Game.Use("SaveTerminal");
        // A terminal save keeps the same scene objects; Ground is not replaced.
        Assert.Same(ground, GameObject.Find("Ground"));
        // Bleeding and lost health give the load a state that differs from a fresh player.
        Assert.True(bleeding > 0f && hp < 100f);
        // Walking away for 30 frames leaves the saved point, so finding the player back on it
        // after Resume shows the position came from the save.
        Game.Run("move 1 0 30");

        Game.Play(dir, "tap Resume", 0);
        bool muted = true;
        float progress = 0f;
        GameObject splash = null;
        // For up to 60 frames the splash is picked up once it exists, the loop ends when it is
        // hidden, sound must stay muted throughout, and the largest bar fill is kept; fills of
        // 0.2, 0.6 and 0.9 leave progress at 0.9.
        for (int i = 0; i < 60; i++, Engine.Frame())
        {
            splash = splash ?? GameObject.Find("LoadingSplash");
            if (splash == null) continue;
            if (!splash.activeSelf) break;
            muted &= Muted();
            progress = Mathf.Max(progress, splash.transform.Find("LoadingBar").GetComponent<Image>().fillAmount);
        }
        Assert.True(muted);
        Assert.False(splash.activeSelf);
        Assert.True(progress >= 0.6f);
        // The player is looked up again in the loaded scene.
        player = UnityEngine.Object.FindObjectOfType<Player>();
        Assert.False(Muted());
        Game.Run("frames 30");
        Assert.Equal(Scenes.Level1, SceneManager.GetActiveScene().name);
        // Exactly one ApplicationManager means the load did not add a second one.
        Assert.Single(UnityEngine.Object.FindObjectsOfType<ApplicationManager>());
        Assert.False(SceneLoadManager.Instance.LevelLoading);
        // All 22 pick-ups are back because none was used before the save.
        Assert.Equal(22, PickUps());
        Assert.Equal(point, player.transform.position);
        // Bleeding and hunger go on after the load.
        Assert.InRange(player.DamageHandler.CurrentHealth, hp - 5f, hp);
        // Energy is compared at zero decimal places, so small drift after the load passes.
        Assert.Equal(energy, player.Get<EnergyHandler>("energyHandler").Energy, 0);
        Assert.Equal(321f, player.Money);
        Assert.Equal(FlashLight.STATE.On, Game.Find<FlashLight>("Flashlight").State);
        // Hunger may rise by up to 2 between the save and this check.
        Assert.InRange(player.HungryHandler.HungryLevel.hungry, hunger, hunger + 2f);
        Assert.True(player.BleedingHandler.BleedingLevel > 0f);
    }

    [Fact]
    public void TerminalAndCheckPointSaveOnceAtATimeAndShowGameSaved()
    {
        var dir = Game.Play();
        // The pick-up used here is why the database holds 21 Level1 pick-ups after the save.
        UnityEngine.Object.FindObjectOfType<PickUpItem>().OnUse(UnityEngine.Object.FindObjectOfType<Player>());
        Game.Run("frames 1");
        int saved = 0;
        EventManager.Instance.OnGameSaved += () => saved++;
        Game.Use("SaveTerminal");
        Assert.Equal(1, saved);
        Assert.Equal("Game Saved", Game.Text("Toast"));
        Assert.Equal(21, SQLite.Instance.GetPickUps(Scenes.Level1).Count);
        Assert.True(File.Exists(Path.Combine(dir, "autosave", "player.save")));
        // Two saves called back to back raise OnGameSaved once, so the count goes from 1 to 2, not
        // 3.
        ApplicationManager.Instance.SaveGame();
        ApplicationManager.Instance.SaveGame();
        Game.Run("frames 5");
        Assert.Equal(2, saved);

        // The toast is cleared so that the check after the checkpoint shows it was written again.
        Game.Find<Text>("Toast").text = "";
        Game.Run("walkto CheckPoint");
        Assert.Equal(3, saved);
        Assert.Equal("Game Saved", Game.Text("Toast"));
        // The saved spawn point is the checkpoint's, whose z lies below -9.
        Assert.True(PlayerSaveManager.LoadSave<SpawnPoint>("playerLocation").playerPosition.z < -9f);
    }

    [Fact]
    public void DoorAndLinkTakeThePlayerToLevel2AndBack()
    {
        var dir = Game.Play();
        var player = Player.Instance;
        UnityEngine.Object.FindObjectOfType<PickUpItem>().OnUse(player);
        // The lever opens the hatch to the passage; the pick-up used just before is the one Level1
        // later counts as gone.
        Game.Use("HatchLever");
        IntoThePassage();
        Assert.Equal("Go to Level 2?", UnityEngine.Object.FindObjectOfType<Link.ModalWindow>().TextField.text);
        Assert.True(player.FPController.StateEnabled("Freeze"));
        // Saying No closes the window and unfreezes the player; stepping back for 30 frames lets
        // the link ask again.
        Game.Run("tap No");
        Assert.Null(UnityEngine.Object.FindObjectOfType<Link.ModalWindow>());
        Assert.False(player.FPController.StateEnabled("Freeze"));
        Game.Run("move 0 -1 30");
        IntoThePassage();
        // Yes under the options' pause: the load goes on in real time.
        Game.Run("tap Options", "tap Yes", "frames 20", "tap CloseOptions");
        Assert.Equal(Scenes.Level2, SceneManager.GetActiveScene().name);
        // Arriving in Level2 places the player at its spawn point and saves: the toast shows, and
        // Level1 still has 21 pick-ups recorded.
        Assert.Equal(new Vector3(0f, 1f, -3f), player.transform.position);
        Assert.Equal(3, PickUps());
        Assert.Equal("Game Saved", Game.Text("Toast"));
        Assert.Equal(21, SQLite.Instance.GetPickUps(Scenes.Level1).Count);
        var box = UnityEngine.Object.FindObjectOfType<Box>();
        // The box's save key is the scene path followed by an item index.
        Assert.Equal("Scene Assets/Scenes/Level2.unity item 1", box.SaveKey);
        // One item boxed and one Level2 pick-up used here are what the later visit must bring
        // back.
        box.AddItem(SQLite.Instance.GetAllItems().First());
        UnityEngine.Object.FindObjectOfType<PickUpItem>().OnUse(player);
        Game.Run("frames 1");

        Game.Use("DoorToLevel1");
        Game.Run("frames 20");
        Assert.Equal(Scenes.Level1, SceneManager.GetActiveScene().name);
        // Back in Level1 the player stands at the door's spawn point, 21 pick-ups remain, and the
        // hatch lid is still gone.
        Assert.Equal(new Vector3(-8f, 1f, -16f), player.transform.position);
        Assert.Equal(21, PickUps());
        Assert.Null(GameObject.Find("HatchLid"));

        // After Resume, the Level2 state comes from the save: 2 of its 3 pick-ups and the one
        // boxed item.
        Game.Play(dir, "tap Resume");
        player = Player.Instance;
        Assert.Equal(Scenes.Level1, SceneManager.GetActiveScene().name);
        Game.Use("DoorToLevel2");
        Game.Run("frames 20");
        Assert.Equal(2, PickUps());
        Assert.Equal(1, UnityEngine.Object.FindObjectOfType<Box>().ItemsCount);
    }

    [Fact]
    public void TheHatchAndTheCrateAreRememberedAfterALoad()
    {
        var dir = Game.Play();
        Game.Use("HatchLever");
        // 60 frames let the hatch finish opening and the crate settle at about y 0.5.
        Game.Run("frames 60");
        Assert.Null(GameObject.Find("HatchLid"));
        Assert.NotNull(GameObject.Find("HatchLamp"));
        var crate = GameObject.Find("HatchCrate").transform;
        Assert.Equal(0.5f, crate.position.y, 1);
        // The crate is turned by hand before the save, so a 30 degree yaw after the load can only
        // come from the save.
        crate.rotation = Quaternion.Euler(0f, 30f, 0f);
        Game.Use("SaveTerminal");

        Game.Play(dir, "tap Resume");
        Assert.Null(GameObject.Find("HatchLid"));
        Assert.NotNull(GameObject.Find("HatchLamp"));
        crate = GameObject.Find("HatchCrate").transform;
        Assert.Equal(0.5f, crate.position.y, 1);
        Assert.Equal(30f, crate.eulerAngles.y, 1);
    }
}
