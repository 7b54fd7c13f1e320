/*
 * Holds the data for one spawned helper unit: damage per level, price and the multiplier for
 * upgrade prices. Each onUpgrade call adds Damage to currentDamage and to the player's ClickDamage
 * or DPS, chosen by grogType, so Damage 5 over three calls adds 15.
 */
using UnityEngine;


public class Grog : MonoBehaviour
{
    public bool Enabled;
    public Item[] Items;
    public GrogType grogType;
    public enum GrogType {
        ClickDamage,
        Dps
    };

    public double Damage;
    public double currentDamage;

    public double cost;
    public double upgradeCostMult;

    public void onUpgrade() {
        currentDamage += Damage;
        if (grogType == GrogType.ClickDamage) {
            GameObject.Find("PlayerHandler").GetComponent<PlayerHandler>().ClickDamage += Damage;
        }
        else if (grogType == GrogType.Dps) {
            GameObject.Find("PlayerHandler").GetComponent<PlayerHandler>().DPS += Damage;
        }
    }
    
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }
}
