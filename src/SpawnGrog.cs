/*
 * Places each spawned grog in this area and keeps all of them layered by height.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

public class SpawnGrog : MonoBehaviour
{
    RectTransform rt;
    void Start() {
        rt = GetComponent<RectTransform>();
    }

    public GameObject SpawnTheGrog(GameObject grog) {
        var spawned = Instantiate(grog);
        spawned.GetComponent<RectTransform>().SetParent(rt);
        spawned.GetComponent<RectTransform>().localScale = new Vector3(1,1,1);
        // Picks a random spot within the rect, 40 units in from the left and right edges.
        spawned.GetComponent<RectTransform>().localPosition = new Vector3(
            UnityEngine.Random.Range(-rt.rect.width/2+40,rt.rect.width/2-40), 
            UnityEngine.Random.Range(-rt.rect.height /2, rt.rect.height/2) ,0);
        grogs.Add(spawned);
        // Applies the first level's damage at spawn.
        spawned.GetComponent<Grog>().onUpgrade();
        // After sorting by y in ascending order, the lowest grog gets the highest sibling index
        // and draws on top: grogs at y -50, 0 and 80 get indexes 2, 1 and 0.
        grogs = new List<GameObject>(grogs.OrderBy(placed => placed.GetComponent<RectTransform>().localPosition.y));
        int counter = 1;
        foreach (GameObject placed in grogs) {
            placed.GetComponent<RectTransform>().SetSiblingIndex(grogs.Count - counter);
            counter++;
        }
        return spawned;
    }

    private List<GameObject> grogs = new List<GameObject>();
}
