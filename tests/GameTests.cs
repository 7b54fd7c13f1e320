/*
 * Checks the game's scripts through the same scene and commands the example uses. Each test gets a
 * fresh Game and drives it with Tap, Wait and Click, or sets player and handler fields directly,
 * then asserts on components in the scene. The helpers read buttons, colours and labels through
 * the Game's button table. Expected prices, damage, positions and timings follow from the numbers
 * Game wires in, so changing those numbers changes these expectations.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The tests share the engine's static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test builds the scene as the example does and plays it as the example's commands do.</summary>
public class GameTests {
    /// <summary>
    /// xUnit creates a new instance for each test, so each test builds its own scene, and Game's
    /// constructor clears the previous one.
    /// </summary>
    readonly Game game = new();

    GameObject Button(string name) => game.buttons[name].button;
    Color Colour(string name) => Button(name).GetComponent<Image>().color;
    string Label(string name) => Button(name).GetComponentInChildren<Text>().text;
    string Desc(string name) => Button(name).GetComponent<ButtonGrog>().desc.GetComponent<Text>().text;
    /// <summary>
    /// The first Text in an encounter's subtree is its health bar's label.
    /// </summary>
    static string BarText(GameObject encounter) => encounter.GetComponentInChildren<Text>().text;

    /// <summary>Taps inside ClickArea until the current enemy dies, and returns it.</summary>
    GameObject Kill() {
        var enemy = game.handler.currentEncounter;
        // Stops once the handler moves to another encounter, or after 100 taps of two frames each.
        for (int taps = 0; taps < 100 && game.handler.currentEncounter == enemy; taps++) game.Tap(200, 500);
        return enemy;
    }

    [Fact]
    public void GoldIsShortenedWithSuffixes() {
        var gold = GameObject.Find("GoldHandler").GetComponent<GoldUpdater>();
        // Covers rounding below one (0.4 shows 0) and each thousand step, from K up to Q.
        Assert.Equal(new[] { "0", "0", "999", "1.5 K", "2 M", "3.2 B", "4 T", "5 Q" },
            new[] { 0, 0.4, 999, 1_500, 2e6, 3.2e9, 4e12, 5e15 }.Select(gold.formatGold));
    }

    [Fact]
    public void TapInsideClickAreaTakesClickDamage() {
        var health = game.handler.Health;
        game.Tap(200, 500);
        Assert.Equal(health - 1, game.handler.Health);
        // A tap at y 100 falls outside ClickArea, so the health stays the same.
        game.Tap(200, 100);
        Assert.Equal(health - 1, game.handler.Health);
    }

    [Fact]
    public void HeldTouchHitsOnce() {
        var health = game.handler.Health;
        // The touch stays down for all five frames of the wait, yet only the first frame hits.
        Input.SetTouches(new Vector2(200, 500));
        game.Wait(0.5f);
        Assert.Equal(health - 1, game.handler.Health);
    }

    [Fact]
    public void DamagePerSecondWearsTheEnemyDownWhileCanDie() {
        game.Wait(1);
        game.player.DPS = 2;
        var health = game.handler.Health;
        game.Wait(1);
        // Ten frames of 0.1 s at 2 DPS take 2 health, compared to three decimals because the
        // frames add floats.
        Assert.Equal(health - 2, game.handler.Health, 3);
        game.handler.canDie = false;
        game.Wait(1);
        // With canDie off, a further second of DPS takes nothing.
        Assert.Equal(health - 2, game.handler.Health, 3);
    }

    [Fact]
    public void KillPaysGoldAndMovesInTheNextEnemy() {
        var gold = game.handler.Gold;
        var dead = Kill();
        Assert.Equal(gold, game.player.gold);
        Assert.Equal(2, game.worlds[0].enemiesKilled);
        var next = game.handler.currentEncounter.GetComponent<Encounter>();
        // After a kill the handler holds the next encounter's base health and gold doubled.
        Assert.Equal((next.Health * 2, next.Gold * 2), (game.handler.Health, game.handler.Gold));
        game.Wait(0.6f);
        // The dead enemy still shows while it moves out 0.6 s later, and it is gone by 0.9 s.
        Assert.Equal(new[] { dead, next.gameObject }, Game.Children(game.encArea));
        game.Wait(0.3f);
        Assert.Equal(new[] { next.gameObject }, Game.Children(game.encArea));
    }

    [Fact]
    public void GoldIsShownOnScreen() {
        game.player.gold = 1_500;
        game.Wait(0.1f);
        Assert.Equal("1.5 K", GameObject.Find("GoldHandler").GetComponent<Text>().text);
    }

    [Fact]
    public void HealthBarFollowsTheCurrentEnemyAndReadsZeroAfterItsDeath() {
        var dead = Kill();
        game.Wait(0.1f);
        var max = dead.GetComponentInChildren<Slider>().maxValue;
        Assert.Equal(($"0 / {max}", 0f), (BarText(dead), dead.GetComponentInChildren<Slider>().value));
        var bar = game.handler.currentEncounter.GetComponentInChildren<Slider>();
        var newMax = game.handler.currentEncounter.GetComponent<Encounter>().Health * 2;
        Assert.Equal(($"{newMax} / {newMax}", (float) newMax, (float) newMax),
            (BarText(game.handler.currentEncounter), bar.value, bar.maxValue));
    }

    [Fact]
    public void BuyingAHelperPlacesItAndGivesItsFirstStep() {
        game.player.gold = 100;
        game.Click("ClickGrog");
        game.Click("DpsGrog");
        // 100 - 10 - 20 leaves 70, and each helper's first level adds 1 to its stat.
        Assert.Equal((70, 2, 1), (game.player.gold, game.player.ClickDamage, game.player.DPS));
        var places = Game.Children(game.grogArea).Select(g => g.GetComponent<RectTransform>().localPosition).ToList();
        Assert.Equal(2, places.Count);
        Assert.All(places, p => Assert.True(p.x is >= -160 and <= 160 && p.y is >= -100 and <= 100));
        // The next ClickGrog price is 10 × 1.5 = 15.
        Assert.Equal(("15", "1 Click Damage"), (Label("ClickGrog"), Desc("ClickGrog")));
    }

    [Fact]
    public void LowerHelpersDrawOnTop() {
        for (int i = 0; i < 6; i++) game.grogArea.GetComponent<SpawnGrog>().SpawnTheGrog(Button("ClickGrog").GetComponent<ButtonGrog>().grog);
        var heights = Game.Children(game.grogArea).Select(g => g.GetComponent<RectTransform>().localPosition.y).ToList();
        // Lower helpers come later among the siblings, so they draw on top.
        Assert.Equal(heights.OrderByDescending(y => y), heights);
    }

    [Fact]
    public void UpgradingAHelperPaysTheRisingPriceAndAddsItsDamage() {
        game.player.gold = 100;
        foreach (var name in new[] { "ClickGrog", "ClickGrog", "DpsGrog", "DpsGrog" }) game.Click(name);
        // ClickGrog costs 10, then 15; DpsGrog costs 20, then 30. That leaves 25 gold, ClickDamage
        // 3 and DPS 2.
        Assert.Equal((100 - 10 - 15 - 20 - 30, 3, 2), (game.player.gold, game.player.ClickDamage, game.player.DPS));
        // The third ClickGrog price is 10 × 1.5² = 22.5, shown as 22.
        Assert.Equal(("22", "2 DPS"), (Label("ClickGrog"), Desc("DpsGrog")));
    }

    [Fact]
    public void PriceIsCostTimesMultToTheLevel() {
        var button = Button("ClickGrog").GetComponent<ButtonGrog>();
        button.grog.GetComponent<Grog>().cost = 100;
        button.currentLevel = 2;
        button.UpdateCost();
        button.priceUpdate();
        // 100 × 1.5² = 225 at level 2.
        Assert.Equal("225", Label("ClickGrog"));
    }

    [Fact]
    public void ButtonsAreYellowOnlyWhenGoldIsEnough() {
        Assert.Equal(Color.grey, Colour("ClickGrog"));
        game.player.gold = 10;
        game.Wait(0.1f);
        Assert.Equal(Color.yellow, Colour("ClickGrog"));
        game.Click("ClickGrog");
        Assert.Equal(Color.grey, Colour("ClickGrog"));
        game.player.gold = 15;
        game.Wait(0.1f);
        Assert.Equal(Color.yellow, Colour("ClickGrog"));
        // The World tab must be open, or the world buttons are inactive; World2 stays grey at 15
        // gold because it costs 100.
        game.Click("World");
        Assert.Equal(Color.grey, Colour("World2"));
        game.player.gold = 100;
        game.Wait(0.1f);
        Assert.Equal(Color.yellow, Colour("World2"));
    }

    [Fact]
    public void BuyingAWorldHidesItsLockAndOffersTheSwap() {
        game.player.gold = 150;
        game.Click("World");
        game.Click("World2");
        // World2 costs 100, leaving 50; World3 still shows its price of 400.
        Assert.Equal(50, game.player.gold);
        Assert.False(Button("World2").GetComponent<WorldButtonBuy>().TheImage.activeSelf);
        Assert.Equal(("Selected", "Swap", "400"), (Label("World1"), Label("World2"), Label("World3")));
    }

    [Fact]
    public void PurchasesWithoutEnoughGoldChangeNothing() {
        // One gold short of ClickGrog's 10, so neither purchase changes anything.
        game.player.gold = 9;
        game.Click("ClickGrog");
        Assert.Empty(Game.Children(game.grogArea));
        Assert.Equal((9, 1, "10"), (game.player.gold, game.player.ClickDamage, Label("ClickGrog")));
        game.Click("World");
        game.Click("World2");
        Assert.Equal((9, "100"), (game.player.gold, Label("World2")));
        Assert.True(Button("World2").GetComponent<WorldButtonBuy>().TheImage.activeSelf);
    }

    [Fact]
    public void SwappingRunsATransitionPerWorldStepThenTheNewWorldsEnemy() {
        // Buying World2 for 100 and World3 for 400 uses all 500 gold.
        game.player.gold = 500;
        foreach (var name in new[] { "World", "World2", "World3" }) game.Click(name);
        game.Wait(1);
        game.Click("World3");
        var screens = game.handler.currentScreens;
        // Going from World1 to World3 queues one transition per world stepped, Transition1 then
        // Transition2.
        Assert.Equal(new[] { "Transition1(Clone)", "Transition2(Clone)" }, screens.Take(2).Select(s => s.name));
        // During the swap every world button is disabled.
        Assert.All(game.worlds, w => Assert.False(Button(w.gameObject.name).GetComponent<Button>().interactable));
        game.Wait(2);
        Assert.Same(game.worlds[2], game.handler.currentWorld);
        Assert.Contains(game.handler.currentEncounter.name, game.worlds[2].encounters.Select(e => e.name + "(Clone)"));
        Assert.True(Button("World1").GetComponent<Button>().interactable);

        game.Click("World1");
        game.Wait(3);
        screens = game.handler.currentScreens;
        // The way back plays the transitions in reverse order, mirrored with an x scale of -1.
        Assert.Equal(new[] { "Transition2(Clone)", "Transition1(Clone)" }, screens.Take(2).Select(s => s.name));
        Assert.All(screens.Take(2), s => Assert.Equal(-1, s.GetComponent<RectTransform>().localScale.x));
        Assert.Same(game.worlds[0], game.handler.currentWorld);
        Assert.DoesNotContain(Game.Children(game.encArea), shown => shown.GetComponent<Transition>() != null);
    }

    [Fact]
    public void SwapWaitsUntilCanDie() {
        game.player.gold = 100;
        // The second World2 click is the swap request itself.
        foreach (var name in new[] { "World", "World2", "World2" }) game.Click(name);
        Assert.False(game.handler.InTransition);
        game.Wait(1);
        Assert.True(game.handler.InTransition);
    }

    [Fact]
    public void MenuShowsOnlyTheChosenTab() {
        // Ends on Shop, so the loop checks each tab and returns to the starting one.
        string[] tabs = { "World", "Rebirth", "Settings", "Shop" };
        foreach (var tab in tabs) {
            game.Click(tab);
            // The chosen tab turns grey and the others white.
            Assert.Equal(tabs.Select(t => t == tab ? Color.grey : Color.white), tabs.Select(Colour));
            Assert.Equal((tab == "Shop", tab == "World"), (game.shop.activeSelf, game.worldPanel.activeSelf));
        }
    }

    [Fact]
    public void GridCellsAreSizedFromTheCanvas() {
        Assert.Equal((200f, 100f), (game.cells.glg.cellSize.x, game.cells.glg.cellSize.y));
        game.cells.y = 2;
        // Each case divides the 400 by 800 canvas by x or y when its mult flag is set, or
        // subtracts them otherwise: x 2 gives 200 or 398, and y 2 gives 400 or 798.
        foreach (var (multX, multY, x, y) in new[] { (true, true, 200f, 400f), (true, false, 200f, 798f),
                     (false, true, 398f, 400f), (false, false, 398f, 798f) }) {
            (game.cells.multX, game.cells.multY) = (multX, multY);
            game.cells.Reformat();
            Assert.Equal((x, y), (game.cells.glg.cellSize.x, game.cells.glg.cellSize.y));
        }
    }

    [Fact]
    public void RandomChooserFollowsTheCumulativeWeights() {
        var world = game.worlds[0];
        GameObject[] Draws(params double[] weights) {
            world.RNGWeight = weights;
            // 5000 draws with duplicates removed show which encounters a set of weights can
            // return.
            return Enumerable.Range(0, 5000).Select(_ => world.randomChooser()).Distinct().ToArray();
        }
        // Weights of 1001 and 1001 only ever give the first encounter, 1 and 1001 only the second,
        // and 500 and 1001 both; weights 1 and 1 give null.
        Assert.Equal(new[] { world.encounters[0] }, Draws(1001, 1001));
        Assert.Equal(new[] { world.encounters[1] }, Draws(1, 1001));
        Assert.Equal(2, Draws(500, 1001).Length);
        Assert.Equal(new GameObject[] { null }, Draws(1, 1));
    }
}
