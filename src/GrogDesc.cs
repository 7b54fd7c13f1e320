/*
 * Builds the label text for a grog button's description; the text is rebuilt only when ButtonGrog
 * calls descFormatter after a purchase.
 */
using UnityEngine;
using UnityEngine.UI;

public class GrogDesc : MonoBehaviour
{
    public ButtonGrog thisButton;
    private GameObject GoldFormatter;
    // Start is called before the first frame update
    void Start()
    {
        GoldFormatter = GameObject.Find("GoldHandler");
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Reads the button's grog, which is the spawned instance by then, and formats currentDamage
    /// with the gold formatter plus a suffix, so 1500 DPS shows as "1.5 K DPS".
    /// </summary>
    public void descFormatter() {
        string formattedText = "";
        if (thisButton.grog.GetComponent<Grog>().grogType ==
            Grog.GrogType.ClickDamage) {
            formattedText = GoldFormatter.GetComponent<GoldUpdater>().formatGold(thisButton.grog.GetComponent<Grog>().currentDamage);
            formattedText += " Click Damage";
        }
        else if (Grog.GrogType.Dps == thisButton.grog.GetComponent<Grog>().grogType) {
            formattedText = GoldFormatter.GetComponent<GoldUpdater>().formatGold(thisButton.grog.GetComponent<Grog>().currentDamage);
            formattedText += " DPS";
        }
        gameObject.GetComponent<Text>().text = formattedText;
    }
}
