// What the engine would load from its scene files: each scene built in code, as it would hold it, and the object
// that lives across scenes.
using System.Collections.Generic;
using System.Linq;
using Invector;
using Invector.CharacterController;
using NorleTro.SceneTransition;
using NorleTro.SceneTransition.Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    public static void Boot()
    {
        // Universal is built before any scene; its UniversalController marks it kept, and Kept
        // follows parents, so LoadScene spares it together with the panel, spinner and text under
        // it.
        var universal = new GameObject("Universal");
        var panel = Child("LoadingPanel", universal);
        Child("LoadingSpinner", panel).AddComponent<LoadingSpinner>();
        var text = Child("LoadingText", panel);
        text.AddComponent<Text>();
        text.AddComponent<LoadingText>();
        universal.AddComponent<UniversalController>().LoadingPanel = panel;
        SceneManager.Scenes["MainMenu"] = MainMenu;
        SceneManager.Scenes["Gameplay"] = Gameplay;
        // Loading MainMenu first destroys every object that is not kept, then runs MainMenu below.
        SceneManager.LoadScene("MainMenu");
    }

    static GameObject Child(string name, GameObject parent = null, bool active = true, string tag = "Untagged")
    {
        // The tag is set before parenting. SetActive runs before any component exists, so it sends
        // no OnEnable. A later AddComponent sends OnEnable only if every parent up the chain is
        // active.
        var gameObject = new GameObject(name) { tag = tag };
        gameObject.transform.parent = parent?.transform;
        gameObject.SetActive(active);
        return gameObject;
    }

    static T Child<T>(string name, GameObject parent) where T : Component, new() => Child(name, parent).AddComponent<T>();

    static void MainMenu()
    {
        var menu = new GameObject("MainMenu").AddComponent<MainMenuController>();
        menu.Android_RateusUrl = "market://details?id=com.example.game";
        menu.Android_MoreGamesURL = "market://search?q=pub:Example";
        // Every panel except the level buttons' parent starts inactive, so the menu has to show
        // each one.
        menu.MainMenuPanel = Child("MainMenuPanel", null, false);
        menu.CurrentPlayerImage = Child<Image>("CurrentPlayerImage", menu.MainMenuPanel);
        var selection = menu.PlayerSelectionPanel = Child("PlayerSelectionPanel", null, false);
        menu.OkButton = Child<Button>("OkButton", selection);
        menu.BuyButton = Child<Button>("BuyButton", selection);
        menu.CashText = Child<Text>("CashText", selection);
        menu.CostText = Child<Text>("CostText", selection);
        menu.PlayerName = Child<Text>("PlayerName", selection);
        string[] names = { "Knight", "Ranger", "Titan" };
        // Players, PlayerImages, PlayersCost, Power, Stamina and Speed line up by index: 0 is
        // Knight, costing 0 with bars 0.5, 0.8 and 0.6, and 2 is Titan, costing 500.
        menu.Players = names.Select(n => Child(n, selection, false)).ToArray();
        menu.PlayerImages = names.Select(n => new Sprite { name = n }).ToArray();
        menu.PlayersCost = new[] { 0, 200, 500 };
        menu.Power = new[] { 0.5f, 0.7f, 0.9f };
        menu.Stamina = new[] { 0.8f, 0.6f, 0.7f };
        menu.Speed = new[] { 0.6f, 0.9f, 0.4f };
        menu.PlayerPower = Child<Image>("PowerBar", selection);
        menu.PlayerStamina = Child<Image>("StaminaBar", selection);
        menu.PlayerSpeed = Child<Image>("SpeedBar", selection);
        menu.PurchasePanel = Child("PurchasePanel", null, false);
        menu.NotEnoughCashPanel = Child("NotEnoughCashPanel", null, false);
        menu.AdFailedPanel = Child("AdFailedPanel", null, false);
        menu.AdSkippedPanel = Child("AdSkippedPanel", null, false);
        menu.AdSuccessfullyPanel = Child("AdSuccessfullyPanel", null, false);
        menu.LevelSelectionPanel = Child("LevelSelectionPanel", null, false);
        menu.LevelUnlockedParent = Child("LevelUnlockedParent", menu.LevelSelectionPanel);
        // Each level button: three pieces of art, its number (child 3) and its lock (child 4).
        foreach (int number in new[] { 3, 1, 5, 2, 4 })
        {
            // The numbers come shuffled as 3, 1, 5, 2, 4, so MainMenuTests can check that the menu
            // orders its levels by number and not by creation.
            var button = Child("Level" + number, menu.LevelUnlockedParent);
            button.AddComponent<Button>();
            for (int i = 0; i < 3; i++) Child("Art", button);
            // Children go in as Art 0 to 2, Number 3 and Lock 4, the index that
            // MainMenuTests.Unlocked reads; the number text has a space on each side.
            Child<Text>("Number", button).text = " " + number + " ";
            Child("Lock", button);
        }
        menu.ButtonSound = new AudioClip { name = "ButtonClick" };
        menu.MainAudioSource = menu.gameObject.AddComponent<AudioSource>();
    }

    static void Gameplay()
    {
        var player = Child("Player");
        player.transform.position = new Vector3(2, 0, 5);
        player.AddComponent<vThirdPersonController>();
        player.AddComponent<vMeleeManager>();
        var floor = player.AddComponent<FloorDetection>();
        floor.JumpSound = new AudioClip { name = "Jump" };
        floor.GroundHitImpact = new AudioClip { name = "GroundImpact" };
        floor.IsHasFire = true;
        // Program.Send passes an OnTriggerEnter argument as the named object's Collider, so each
        // object that can be sent needs one.
        player.AddComponent<Collider>();
        Child<ParticleSystem>("FireLeft", player);
        Child<ParticleSystem>("FireRight", player);
        // GroundParticle is a root found by its tag, and its Dust child starts inactive;
        // GameplayTests expects Dust shown at the player's position on landing.
        Child("Dust", Child("GroundParticle", null, true, "GroundParticle"), false);
        Child("ImpactSource", null, true, "ImpactSource").AddComponent<AudioSource>();
        Child<Controller>("Controller", null).EnergySlider = Child<Image>("EnergyBar", null);
        foreach (var pickup in new[] { "Energy", "Health" })
        {
            // Each pickup is named and tagged with the same word, so a command reaches it by name
            // and its tag carries that word.
            var item = Child(pickup, null, true, pickup);
            item.AddComponent<Collider>();
            item.AddComponent<bl_MiniMapItem>();
        }
        // The range circle is an inactive child of Player, and activating it with SetActive sends
        // OnEnable to PlayerRangeCircle.
        Child("RangeCircle", player, false).AddComponent<PlayerRangeCircle>();
        var enemy = Child("Enemy", null, true, "Enemy");
        enemy.AddComponent<Collider>();
        enemy.AddComponent<v_AIController>();
        var waypoint = Child<vWaypoint>("Waypoint", null);
        waypoint.transform.position = new Vector3(10, 0, 10);
        waypoint.subPoints = new List<vPoint>();
        for (int i = 0; i < 2; i++)
        {
            var subPoint = Child<vPoint>("SubPoint" + i, waypoint.gameObject);
            // Sub-points sit at x = 12 + 2i, so (12, 0, 10) and then (14, 0, 10), added to
            // subPoints in that order.
            subPoint.transform.position = new Vector3(12 + 2 * i, 0, 10);
            waypoint.subPoints.Add(subPoint);
        }
        // The fade material is black at alpha 0.5, the colour that GameplayTests expects in the
        // drawn quad.
        Child<ScreenFadeControl>("Camera", null).fadeMaterial = new Material { color = new Color(0, 0, 0, 0.5f) };
        Child<GoScript>("Go", null).ToScene = "MainMenu";
    }
}
