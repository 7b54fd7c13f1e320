// Plays the engine's part in place of the game's scene: builds the scene in code from the game's
// scripts, then feeds it frames, touches and button presses.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Every public field points into the one scene the constructor builds, and Tap, Wait and Click
/// move that scene on only in whole frames of Dt.
/// </summary>
public class Game {
    /// <summary>
    /// Length of each frame in seconds; Wait turns a duration into a count of frames, so 0.6 s is 6
    /// frames.
    /// </summary>
    public const float Dt = 0.1f;
    /// <summary>Each button by name, with the handler that the scene wires to it.</summary>
    public readonly Dictionary<string, (GameObject button, Action press)> buttons = new();
    public readonly PlayerHandler player;
    public readonly EncounterHandler handler;
    /// <summary>
    /// Filled in the constructor with enemy multipliers 1, 2 and 4 and costs 0, 100 and 400.
    /// </summary>
    public readonly World[] worlds = new World[3];
    public readonly GameObject encArea, grogArea, shop, worldPanel;
    public readonly ContentScaleUpdater cells;
    /// <summary>
    /// The constructor casts each name's index to Grog.GrogType, so this order sets each helper's
    /// type; the names also serve as their buttons' keys.
    /// </summary>
    readonly string[] helpers = { "ClickGrog", "DpsGrog" };
    /// <summary>
    /// The constructor pairs these by index with the menu's buttons and its four hit handlers, so
    /// all three must stay in the same order.
    /// </summary>
    readonly string[] tabs = { "Shop", "World", "Rebirth", "Settings" };

    /// <summary>Clears the engine, builds the scene and plays its first frame.</summary>
    public Game() {
        // The engine's roots and pending destroys are static, so without this a second Game would
        // keep the previous scene alive and running.
        Engine.Clear();
        var canvas = Make("Canvas");
        canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(400, 800);
        // Templates live under an inactive root, so Engine gives them no Awake, Start or Update;
        // copies made by Instantiate become active roots of their own.
        var prefabs = Make("Prefabs");
        prefabs.SetActive(false);

        player = Make("PlayerHandler", canvas).AddComponent<PlayerHandler>();
        player.ClickDamage = 1;
        Make("GoldHandler", canvas).AddComponent<Text>().gameObject.AddComponent<GoldUpdater>();
        // In screen points this spans x 0 to 400 and y 300 to 800, so a tap at (200, 500) lands
        // inside and one at (200, 100) lands outside.
        Make("ClickArea", canvas).GetComponent<RectTransform>().rect = new Rect(0, 300, 400, 500);
        // The handler comes before the enemies, so their health bars update after it in each frame.
        handler = Make("EncounterHandler", canvas).AddComponent<EncounterHandler>();
        encArea = Make("EncArea", canvas);
        grogArea = Make("GrogArea", canvas);
        grogArea.GetComponent<RectTransform>().rect = new Rect(0, 100, 400, 200);
        grogArea.AddComponent<SpawnGrog>();
        handler.cam = Make("Camera", canvas).AddComponent<Camera>();
        handler.encArea = encArea;
        // World i takes names 2i and 2i + 1, so World1 gets Slime and Bat, and World3 gets Golem
        // and Dragon.
        var names = new[] { "Slime", "Bat", "Wolf", "Bear", "Golem", "Dragon" };
        for (int i = 0; i < worlds.Length; i++) {
            worlds[i] = Make("World" + (i + 1), canvas).AddComponent<World>();
            worlds[i].worldIndex = i;
            worlds[i].enemyMult = 1 << i;
            worlds[i].worldCost = i * i * 100;
            // Cumulative weights, one per encounter, as the random chooser test reads them.
            worlds[i].RNGWeight = new double[] { 600, 1001 };
            worlds[i].encounters = new[] {
                EncounterPrefab(names[2 * i], 4, 4, prefabs), EncounterPrefab(names[2 * i + 1], 6, 6, prefabs)
            };
        }
        handler.transitions = new[] { "Transition1", "Transition2" }.Select(name => Screen(name, prefabs)).ToArray();
        foreach (var transition in handler.transitions) transition.AddComponent<Transition>();
        handler.currentWorld = worlds[0];
        // The first enemy exists before any frame runs, so the handler already has a current
        // encounter when its scripts first wake.
        handler.currentEncounter = handler.SpawnObject(worlds[0].encounters[0]);

        shop = Make("ShopObjects", canvas);
        cells = shop.AddComponent<ContentScaleUpdater>();
        (cells.canvy, cells.glg, cells.x, cells.multX, cells.y) =
            (canvas.GetComponent<RectTransform>(), shop.AddComponent<GridLayoutGroup>(), 2, true, 700);
        for (int i = 0; i < helpers.Length; i++) {
            var grog = Make(helpers[i], prefabs).AddComponent<Grog>();
            (grog.grogType, grog.Damage, grog.cost, grog.upgradeCostMult) = ((Grog.GrogType) i, 1, 10 * (i + 1), 1.5);
            var button = Button(helpers[i], shop).AddComponent<ButtonGrog>();
            button.grog = grog.gameObject;
            button.desc = Make(helpers[i] + "Desc", shop).AddComponent<Text>().gameObject.AddComponent<GrogDesc>();
            button.desc.thisButton = button;
            buttons[helpers[i]] = (button.gameObject, button.onClick);
        }

        worldPanel = Make("WorldObjects", canvas);
        // Hidden until the World tab is chosen; until then Click ignores the world buttons,
        // because they are not active in the hierarchy.
        worldPanel.SetActive(false);
        foreach (var world in worlds) {
            var button = Button(world.gameObject.name, worldPanel).AddComponent<WorldButtonBuy>();
            button.world = world;
            button.TheImage = Make("Lock", button.gameObject);
            button.TheImage.AddComponent<Image>();
            buttons[world.gameObject.name] = (button.gameObject, button.OnClick);
        }
        // World1 starts owned with its lock hidden, matching the handler's starting world.
        var first = buttons["World1"].button.GetComponent<WorldButtonBuy>();
        first.bought = true;
        first.TheImage.SetActive(false);

        var menu = Make("Menu", canvas).AddComponent<MenuButtonManager>();
        (menu.ShopObjects, menu.WorldObjects) = (shop, worldPanel);
        menu.buttons = tabs.Select(tab => Button(tab, menu.gameObject)).ToArray();
        Action[] hits = { menu.ShopButtonHit, menu.WorldButtonHit, menu.RebirthButtonHit, menu.SettingsButtonHit };
        for (int i = 0; i < tabs.Length; i++) buttons[tabs[i]] = (menu.buttons[i], hits[i]);
        // Opens the Shop tab before the first frame, so the shop panel starts shown and the world
        // panel starts hidden.
        menu.ShopButtonHit();
        Engine.RunFrame(Dt);
    }

    static GameObject Make(string name, GameObject parent = null) {
        var made = new GameObject(name);
        // A new object starts as a root; SetParent appends it to the parent's children, so
        // creation order becomes sibling order and update order.
        if (parent != null) made.GetComponent<RectTransform>().SetParent(parent.GetComponent<RectTransform>());
        return made;
    }

    /// <summary>
    /// The label sits on a child named Text, and the button object itself has no Text, so Label
    /// finds the child's.
    /// </summary>
    static GameObject Button(string name, GameObject parent) {
        var button = Make(name, parent);
        button.AddComponent<Image>();
        button.AddComponent<Button>();
        Make("Text", button).AddComponent<Text>();
        return button;
    }

    /// <summary>A screen that moves in and out: "MoveIn" calls HalfWay at its middle, "MoveOut" OnDelete at its end.</summary>
    static GameObject Screen(string name, GameObject parent) {
        var screen = Make(name, parent);
        var animator = screen.AddComponent<Animator>();
        // Both clips last 1 s, so at Dt 0.1 HalfWay fires on the fifth frame after MoveIn starts
        // and OnDelete on the tenth frame after MoveOut starts.
        animator.AddClip("MoveIn", 1, (0.5f, "HalfWay"));
        animator.AddClip("MoveOut", 1, (1, "OnDelete"));
        return screen;
    }

    static GameObject EncounterPrefab(string name, double health, double gold, GameObject parent) {
        var encounter = Screen(name, parent);
        var stats = encounter.AddComponent<Encounter>();
        (stats.Health, stats.Gold) = (health, gold);
        var bar = Make("HealthBar", encounter);
        bar.AddComponent<Slider>();
        // Instantiate re-points this field at the copied encounter, so each spawned enemy drives
        // its own bar.
        bar.AddComponent<HealthUpdater>().encounter = encounter;
        Make("Text", bar).AddComponent<Text>();
        return encounter;
    }

    public static IEnumerable<GameObject> Children(GameObject parent) {
        var rect = parent.GetComponent<RectTransform>();
        // The count is taken at the call, and each child is read only as the sequence is walked.
        return Enumerable.Range(0, rect.childCount).Select(i => rect.GetChild(i).gameObject);
    }

    /// <summary>A touch at a screen point for one frame, then released for one frame.</summary>
    public void Tap(float x, float y) {
        Input.SetTouches(new Vector2(x, y));
        // The release frame matters because a held touch hits only once, as the HeldTouchHitsOnce
        // test checks.
        Engine.RunFrame(Dt);
        Input.SetTouches();
        Engine.RunFrame(Dt);
    }

    public void Wait(float seconds) {
        // Rounding absorbs float error in seconds / Dt: 0.6 gives 6 frames, and 0.04 or any
        // negative time gives none.
        for (int i = 0; i < Math.Round(seconds / Dt); i++) Engine.RunFrame(Dt);
    }

    /// <summary>Presses the button as the engine would: only while it is active and interactable. Then one frame.</summary>
    public void Click(string name) {
        // An unknown name throws here; Program checks the key before calling.
        var (button, press) = buttons[name];
        if (button.activeInHierarchy && button.GetComponent<Button>().interactable) press();
        Engine.RunFrame(Dt);
    }

    /// <summary>
    /// Compares the colour record for exact equality, so any other tint reads as other.
    /// </summary>
    static string Colour(Image image) =>
        image.color == Color.yellow ? "yellow" : image.color == Color.grey ? "grey" : image.color == Color.white ? "white" : "other";

    static string Label(GameObject button) => button.GetComponentInChildren<Text>().text;

    /// <summary>What the screen shows now.</summary>
    public string Show() {
        var screen = new StringBuilder();
        screen.AppendLine("gold: " + GameObject.Find("GoldHandler").GetComponent<Text>().text);
        foreach (var shown in Children(encArea)) {
            var bar = shown.GetComponentInChildren<Slider>();
            // A child with no Slider is a transition screen; an encounter lists its bar's text and
            // slider values.
            screen.AppendLine(bar == null ? "screen: " + shown.name
                : $"encounter: {shown.name}{(shown == handler.currentEncounter ? " (current)" : "")}, health " +
                  $"{Label(bar.gameObject)}, value {bar.value}, max {bar.maxValue}");
        }
        foreach (var name in helpers) {
            var button = buttons[name].button;
            screen.AppendLine($"helper {name}: {Label(button)}, {Colour(button.GetComponent<Image>())}; " +
                              button.GetComponent<ButtonGrog>().desc.GetComponent<Text>().text);
        }
        foreach (var world in worlds) {
            var button = buttons[world.gameObject.name].button;
            screen.AppendLine($"world {world.gameObject.name}: {Label(button)}, {Colour(button.GetComponent<Image>())}, " +
                              (button.GetComponent<Button>().interactable ? "enabled" : "disabled"));
        }
        screen.AppendLine($"panels: Shop {(shop.activeSelf ? "on" : "off")}, World {(worldPanel.activeSelf ? "on" : "off")}");
        screen.AppendLine("menu: " + string.Join(", ", tabs.Select(tab => tab + " " + Colour(buttons[tab].button.GetComponent<Image>()))));
        screen.AppendLine("helpers: " + string.Join(", ", Children(grogArea).Select(grog =>
            $"{grog.name} at ({grog.GetComponent<RectTransform>().localPosition.x:0}, {grog.GetComponent<RectTransform>().localPosition.y:0})")));
        screen.AppendLine($"cells: {cells.glg.cellSize.x} x {cells.glg.cellSize.y}");
        return screen.ToString();
    }
}
