/*
 * Callbacks on an encounter that hand control back to the EncounterHandler, found by scene name on
 * each call. HalfWay acts only during a world transition: it ends the transition, lets the enemy
 * take damage and die again, and clears WorldSwapHit so the world buttons re-enable. Outside a
 * transition, OnDelete sets canDie again, undoing the flag the handler cleared on the kill, and
 * then destroys the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class Encounter : MonoBehaviour
{
    public double Health, Gold;
    public bool CurrentStage;
    public void HalfWay() {
        if (GameObject.Find("EncounterHandler").GetComponent<EncounterHandler>().InTransition == true) {
            GameObject.Find("EncounterHandler").GetComponent<EncounterHandler>().InTransition = false;
            GameObject.Find("EncounterHandler").GetComponent<EncounterHandler>().canDie = true;
            GameObject.Find("EncounterHandler").GetComponent<EncounterHandler>().WorldSwapHit = false;
        }
    }
    public void OnDelete() {
        if (GameObject.Find("EncounterHandler").GetComponent<EncounterHandler>().InTransition == false) {
            GameObject.Find("EncounterHandler").GetComponent<EncounterHandler>().canDie = true;
        }
        Destroy(gameObject);
    }
}
