using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The tests share the engine's static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test builds the scene as the example does and plays it as the example's commands do.</summary>
public class GameTests {
    readonly Game game = new();

    static string BarText(GameObject encounter) => encounter.GetComponentInChildren<Text>().text;

    /// <summary>Taps inside ClickArea until the current enemy dies, and returns it.</summary>
    GameObject Kill() {
        var enemy = game.handler.currentEncounter;
        for (int taps = 0; taps < 100 && game.handler.currentEncounter == enemy; taps++) game.Tap(200, 500);
        return enemy;
    }

    [Fact]
    public void GoldIsShortenedWithSuffixes() {
        var gold = GameObject.Find("GoldHandler").GetComponent<GoldUpdater>();
        Assert.Equal(new[] { "0", "", "999", "1.5 K", "2 M", "3.2 B", "4 T", "5 Q" },
            new[] { 0, 0.4, 999, 1_500, 2e6, 3.2e9, 4e12, 5e15 }.Select(gold.formatGold));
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

}
