/*
 * Formats gold amounts with K, M, B, T and Q suffixes, and each frame writes the player's gold
 * into this object's Text. Other components call formatGold for prices, damage and health.
 */
using UnityEngine;
using UnityEngine.UI; 

public class GoldUpdater : MonoBehaviour
{
    GameObject Player;
    void Start(){
        Player = GameObject.Find("PlayerHandler");
    }

    void Update()
    {
        gameObject.GetComponent<Text>().text = formatGold(Player.GetComponent<PlayerHandler>().gold);
    }

    public string formatGold(double Gold) {
        // Stays empty for amounts of 10^18 and above, because no branch below matches them.
        string displayGold = "";

        if (Gold < 1_000) {
            // "0" rounds to a whole number, so values below 1 show as "0" or "1".
            displayGold = Gold.ToString("0");
        }
        else if (Gold < 1_000_000) {
            // Divides by the tier's base and keeps at most one decimal, so 1,500 shows as 1.5 K
            // and 2,000 as 2 K.
            displayGold = (Gold / 1_000).ToString("0.#") + " K";
        }
        else if (Gold < 1_000_000_000) {
            displayGold = (Gold / 1_000_000).ToString("0.#") + " M";
        }
        else if (Gold < 1_000_000_000_000) {
            displayGold = (Gold / 1_000_000_000).ToString("0.#") + " B";
        }
        else if (Gold < 1_000_000_000_000_000) {
            displayGold = (Gold / 1_000_000_000_000).ToString("0.#") + " T";
        }
        else if (Gold < 1_000_000_000_000_000_000) {
            displayGold = (Gold / 1_000_000_000_000_000).ToString("0.#") + " Q";
        }

        if (Gold == 0) {
            displayGold = "0";
        }
        return displayGold;
    }
}
