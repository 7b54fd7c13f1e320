/*
 * Shop button for one grog: the first paid click spawns the grog, and every later paid click
 * upgrades it. Start finds the gold formatter, grog area and player by scene name, then shows the
 * starting price. onClick spends the gold and raises currentLevel, then recomputes Upcost and
 * refreshes the price label and the linked GrogDesc, in that order, so both show the next level's
 * values. Update tints the button yellow when the next step is affordable and grey when it is not.
 */
using UnityEngine;
using UnityEngine.UI;
using JetBrains.Annotations;

public class ButtonGrog : MonoBehaviour {
    public int currentLevel = 0;
    [CanBeNull] public GameObject grog;
    public GrogDesc desc;
    private GameObject grogArea;
    private GameObject player;
    private GameObject GoldFormatter;
    /// <summary>
    /// Price of the next upgrade. It is only read once currentLevel is above 0, so its starting
    /// value never takes part in a check.
    /// </summary>
    private double Upcost;

    private void Start() {
        GoldFormatter = GameObject.Find("GoldHandler");
        grogArea = GameObject.Find("GrogArea");
        player = GameObject.Find("PlayerHandler");
        priceUpdate();
    }

    void Update() {
        if (player.GetComponent<PlayerHandler>().gold >= Upcost && currentLevel > 0) {
            gameObject.GetComponent<Image>().color = Color.yellow;
        }
        else if (player.GetComponent<PlayerHandler>().gold >= grog.GetComponent<Grog>().cost && currentLevel == 0) {
            gameObject.GetComponent<Image>().color = Color.yellow;
        }
        else {
            gameObject.GetComponent<Image>().color = Color.grey;
        }
    }

    public void onClick() {
        if (currentLevel == 0) {
            if (player.GetComponent<PlayerHandler>().gold >= grog.GetComponent<Grog>().cost) {
                // Replaces the prefab reference with the spawned instance, so cost, upgrades and
                // descriptions from here on use that instance.
                grog = grogArea.GetComponent<SpawnGrog>().SpawnTheGrog(grog);
                player.GetComponent<PlayerHandler>().gold -= grog.GetComponent<Grog>().cost;
                currentLevel++;
                UpdateCost();
                priceUpdate();
                desc.descFormatter();
            }
            else {
                return;
            }
        }
        else {
            if (player.GetComponent<PlayerHandler>().gold >= Upcost) {
                grog.GetComponent<Grog>().onUpgrade();
                player.GetComponent<PlayerHandler>().gold -= Upcost;
                currentLevel++;
                UpdateCost();
                priceUpdate();
                desc.descFormatter();
            }
        }
    }

    public void UpdateCost() {
        // The cost is the base cost times the multiplier raised to the level just reached: cost
        // 10, multiplier 2 and level 2 give 40.
        Upcost = Mathf.RoundToInt(
            (float) (grog.GetComponent<Grog>().cost * Mathf.Pow((float) grog.GetComponent<Grog>().upgradeCostMult, currentLevel)));
    }

    public void priceUpdate() {
        Text texty = GetComponentInChildren<Text>();

        if (currentLevel != 0) {
            texty.text = GoldFormatter.GetComponent<GoldUpdater>().formatGold(Upcost);
        }
        else {
            texty.text = GoldFormatter.GetComponent<GoldUpdater>().formatGold(grog.GetComponent<Grog>().cost);
        }
    }
}
