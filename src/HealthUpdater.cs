/*
 * Health bar for one encounter. While it is the handler's current encounter, the slider's maximum
 * and the label's right side use the same health formula as EncounterHandler, and the slider value
 * follows EH.Health. At any other time the bar shows 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthUpdater : MonoBehaviour
{
    public GameObject encounter;
    private EncounterHandler EH;
    private GoldUpdater GU;
    /// <summary>
    /// Kept from the last frame this encounter was current, so after it leaves the bar still shows
    /// its max. Before that the field is null and the label reads "0 / ".
    /// </summary>
    private string maxHPFormatted;
    /// <summary>
    /// Awake fetches both handlers so they are set before any Update runs.
    /// </summary>
    void Awake()
    {
        EH = GameObject.Find("EncounterHandler").GetComponent<EncounterHandler>();
        GU = GameObject.Find("GoldHandler").GetComponent<GoldUpdater>();
    }
    void Update()
    {
        if (EH.currentEncounter == encounter) {
            GetComponent<Slider>().maxValue = (float) (encounter.GetComponent<Encounter>().Health * EH.currentWorld.enemiesKilled * EH.currentWorld.enemyMult);
            maxHPFormatted = GU.formatGold(encounter.GetComponent<Encounter>().Health * EH.currentWorld.enemiesKilled * EH.currentWorld.enemyMult);
            gameObject.GetComponentInChildren<Text>().text =
                GU.formatGold(EH.Health) + " / " + maxHPFormatted;
            GetComponent<Slider>().value = (float) EH.Health;
        }
        else {
            gameObject.GetComponentInChildren<Text>().text = "0 / " + maxHPFormatted;
            GetComponent<Slider>().value = 0;
        }
        
        
        
    }
}
