/*
 * Button for one world: the first click buys it and later clicks switch to it. Update sets
 * interactability, colour and label each frame, and disables the button while the handler's
 * WorldSwapHit is set. A swap clears the old world's flag, marks this world current, sets it as
 * nextWorld and calls WorldSwap; EncounterHandler then starts the transition in a later Update.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorldButtonBuy : MonoBehaviour
{
    public World world;
    private GameObject EH;
    private GameObject player;
    /// <summary>
    /// Once true, the label shows "Swap" or "Selected" in place of the price.
    /// </summary>
    public bool bought;
    private GameObject GoldFormatter;
    public GameObject TheImage;
    Text texty;

    private void Start() {
        EH = GameObject.Find("EncounterHandler");
        player = GameObject.Find("PlayerHandler");
        GoldFormatter = GameObject.Find("GoldHandler");
        texty = GetComponentInChildren<Text>();
        texty.text = GoldFormatter.GetComponent<GoldUpdater>().formatGold(world.worldCost);
    }

    // Update is called once per frame
    private void Update() {
        if (EH.GetComponent<EncounterHandler>().WorldSwapHit == false) {
            GetComponent<Button>().interactable = true;
            // An unbought world is yellow when affordable and grey otherwise. The button stays
            // clickable either way, and OnClick checks the gold again.
            if (bought == false) {
                if (player.GetComponent<PlayerHandler>().gold >= world.worldCost) {
                    gameObject.GetComponent<Image>().color = Color.yellow;
                }
                else {
                    gameObject.GetComponent<Image>().color = Color.grey;
                }
            }
            else {
                texty.alignment = TextAnchor.MiddleCenter;
                if (world.currentWorld == false) {
                    GetComponent<Button>().interactable = true;
                    gameObject.GetComponent<Image>().color = Color.yellow;
                    texty.text = "Swap";
                }
                else {
                    // The current world can't be picked again.
                    GetComponent<Button>().interactable = false;
                    gameObject.GetComponent<Image>().color = Color.grey;
                    texty.text = "Selected";
                }
            }
        }
        else {
            GetComponent<Button>().interactable = false;
        }
    }

    public void OnClick() {
        if (bought == false) {
            if (player.GetComponent<PlayerHandler>().gold >= world.worldCost) {
                bought = true;
                // Hides TheImage once the world is bought.
                TheImage.SetActive(false);
                player.GetComponent<PlayerHandler>().gold -= world.worldCost;
            }
        }
        else {
            if (world.currentWorld == true) {
                GetComponent<Button>().interactable = false;
            }
            else {
                // currentWorld still points to the old world until HalfWayHandler switches it.
                // Clearing its flag here and setting this world's flag lets the buttons show the
                // new selection at once.
                EH.GetComponent<EncounterHandler>().currentWorld.currentWorld = false;
                EH.GetComponent<EncounterHandler>().nextWorld = world;
                world.currentWorld = true;
                EH.GetComponent<EncounterHandler>().WorldSwap();
            }
        }
    }
}
