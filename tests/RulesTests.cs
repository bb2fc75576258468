/*
 * Checks two rules that need no level: how one language's text is taken from a tagged string, and
 * how spawn-point branches compare and hash.
 */
using Localization;
using UnityEngine;
using Xunit;

public class RulesTests
{
    [Fact]
    public void GetLocalizedPicksTheLanguagePart()
    {
        Engine.Reset();
        Engine.SetPaths(Game.NewFolder(), "", "");
        const string text = "<En>Bandage</En><Ru>Бинт</Ru>";
        Assert.Equal("Bandage", LocalizationManager.GetLocalized(text, SystemLanguage.English));
        Assert.Equal("Бинт", LocalizationManager.GetLocalized(text, SystemLanguage.Russian));
        // A language with no part of its own, German here, gets the English part.
        Assert.Equal("Bandage", LocalizationManager.GetLocalized(text, SystemLanguage.German));
        // Tag case does not matter, and an unclosed English tag still yields its text when no
        // language is passed.
        Assert.Equal("Bandage", LocalizationManager.GetLocalized("<en>Bandage"));
        // A string with no English part gives the fixed "No localization" text.
        Assert.Equal("No localization", LocalizationManager.GetLocalized("<Ru>Бинт</Ru>", SystemLanguage.English));
    }

    [Fact]
    public void SpawnPointBranchesCompareWholePointsAndHashSceneNames()
    {
        var a = new SpawnPointData.SpawnPointBranch("Level1", "Level2");
        var b = new SpawnPointData.SpawnPointBranch("Level1", "Level2");
        a.from.playerRotation = a.to.playerRotation = b.from.playerRotation = b.to.playerRotation = Quaternion.identity;
        Assert.Equal(a, b);
        b.to.playerPosition = Vector3.one;
        Assert.NotEqual(a, b);
        // Equality covers positions, but the hash follows only the scene names: moving a point
        // keeps the hash, while swapping from and to changes it.
        Assert.Equal(a.GetHashCode(), b.GetHashCode());
        Assert.NotEqual(a.GetHashCode(), new SpawnPointData.SpawnPointBranch("Level2", "Level1").GetHashCode());
    }
}
