using System.Linq;
using UnityEngine;
using Xunit;

// The tests share the engine's static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests {
    readonly Game game = new();

    [Fact]
    public void GoldIsShortenedWithSuffixes() {
        var gold = GameObject.Find("GoldHandler").GetComponent<GoldUpdater>();
        Assert.Equal(new[] { "0", "", "999", "1.5 K", "2 M", "3.2 B", "4 T", "5 Q" },
            new[] { 0, 0.4, 999, 1_500, 2e6, 3.2e9, 4e12, 5e15 }.Select(gold.formatGold));
    }
}
