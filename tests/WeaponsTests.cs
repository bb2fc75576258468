using System.IO;
using System.Linq;
using System.Reflection;
using GameHost;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WeaponsTests
{
    // A new game in Level1, as the program opens it.
    static Player NewGame()
    {
        string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        Engine.Reset();
        Localization.LocalizationManager.OnLanguageChanged.RemoveAllListeners();
        Program.Start(dir, Path.Combine(dir, "app"));
        Commands.Run("tap NewGame");
        Engine.Step(30);
        return Player.Instance;
    }

    static T Item<T>(string name) where T : BaseItem
    {
        return (T)SQLite.Instance.GetAllItems().First(i => i is T && i.Name.Contains(name));
    }

    static IconItem Icon(BaseItem item, Transform parent = null)
    {
        var icon = ObjectManager.Instance.GetObject(item.IconPath).GetComponent<IconItem>();
        icon.transform.SetParent(parent, false);
        if (icon.Get<Text>("count") == null) icon.Set("count", icon.gameObject.Text("Count", ""));
        icon.Initialize(item);
        return icon;
    }

    // The player wears the weapon, as the equipment announces it.
    static WeaponItem Wear(string name)
    {
        var weapon = Item<WeaponItem>(name);
        Call(Player.Instance, "Equpment_OnWearItem", Icon(weapon));
        return weapon;
    }

    // Rounds in the inventory.
    static AmmoItem Carry(string name, int count)
    {
        var ammo = (AmmoItem)Item<AmmoItem>(name).Copy(count);
        Icon(ammo, Inventory.Instance.transform);
        return ammo;
    }

    static void Call(object target, string method, params object[] args)
    {
        target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, args);
    }

    static string Text(string name) { return GameObject.Find(name).GetComponent<Text>().text; }

    [Fact]
    public void J39_FireAutomaticAtTheEnemy()
    {
        NewGame();
        var rifle = Wear("AK-74");
        var ammo = Carry("5.45", 60);
        Engine.Step(20);
        Commands.Run("tap Reload");
        Engine.Step(60);
        Assert.Equal(30, rifle.Ammo.Count);
        Assert.Equal(30, ammo.Count);
        Commands.Run("face Enemy");
        Commands.Run("hold Fire");
        Engine.Step(15);
        Commands.Run("release Fire");
        System.Console.WriteLine(rifle.Ammo.Count + " " + Text("Ammo") + " " + GameObject.Find("Enemy/EnemyHealth/Health").GetComponent<Image>().fillAmount);
        Commands.Run("screen");
    }
}
