/*
 * Runs the combat loop. Each frame it applies tap damage and damage over time to Health; when
 * Health reaches zero it pays Gold and spawns the next encounter from the current world. canDie
 * gates damage over time, swaps and deaths: a kill or a swap clears it, and Encounter callbacks
 * set it again. A world swap is requested through WorldSwap and starts in Update once canDie is
 * true. WorldButtonHit then builds a chain of transition screens that ends with an encounter from
 * the new world, and HalfWayHandler steps through that chain.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using JetBrains.Annotations;

public class EncounterHandler : MonoBehaviour
{
    [CanBeNull] public GameObject currentEncounter = null;

    [CanBeNull] public GameObject nextEncounter = null;

    [CanBeNull] public World currentWorld;

    [CanBeNull] public World nextWorld;
    /// <summary>
    /// Transition screens indexed by world: the screen between world w and world w+1 is
    /// transitions[w].
    /// </summary>
    public GameObject[] transitions;
    /// <summary>
    /// Screens of the running world transition in play order; the last slot always holds the
    /// incoming encounter.
    /// </summary>
    public GameObject[] currentScreens;
    public Camera cam;
    public GameObject encArea;
    private RectTransform clickArea;
    private PlayerHandler player;
    public double Health;

    public double Gold;

    /// <summary>
    /// True from WorldButtonHit until the incoming encounter's HalfWay clears it. While it is set,
    /// OnDelete does not restore canDie.
    /// </summary>
    public bool InTransition;
    bool IsTouch = false;
    public bool canDie = true;
    private bool WantToSwapWorlds;
    /// <summary>
    /// Set when a swap is requested; WorldButtonBuy disables its buttons while this stays true.
    /// </summary>
    public bool WorldSwapHit;
    /// <summary>
    /// Index of the screen currently moving in during a transition.
    /// </summary>
    private int repetitions = 0;

    private void Start()
    {
        player = GameObject.Find("PlayerHandler").GetComponent<PlayerHandler>();
        currentEncounter.GetComponent<Animator>().SetTrigger("MoveIn");
        currentWorld.currentWorld = true;
    }

    private void Update()
    {
        if (Input.touchCount > 0)
        {
            // Only the first frame of a touch deals damage. The return also skips the rest of
            // Update, so while a finger stays down no damage over time, swap start or death check
            // runs.
            if (IsTouch)
            {
                return;
            }

            if (RectTransformUtility.RectangleContainsScreenPoint(
                GameObject.Find("ClickArea").GetComponent<RectTransform>(), Input.GetTouch(0).position, cam))
            {
                IsTouch = true;
                // Tap damage is applied whether or not canDie is set.
                Health -= player.ClickDamage;
            }
        }
        else
        {
            IsTouch = false;
        }

        if (WantToSwapWorlds == true)
        {
            // The swap waits until canDie is true, so it never starts between a kill and the
            // outgoing encounter's OnDelete. Clearing canDie then stops damage over time and
            // deaths for the whole transition.
            if (canDie == true)
            {
                WantToSwapWorlds = false;
                canDie = false;
                WorldButtonHit();
            }
        }

        if (canDie == true)
        {
            Health -= Time.deltaTime * player.DPS;
        }

        // canDie is cleared before die so the kill fires only once; the encounter's OnDelete sets
        // it back.
        if (Health <= 0 && canDie == true)
        {
            canDie = false;
            die();
        }
    }

    public void moveEncounters()
    {
        nextEncounter =
            currentWorld.randomChooser(); //select next encounter
        // A roll that matches no weight returns null, and the method then calls itself until a
        // roll matches.
        if (nextEncounter == null) {
            moveEncounters();
        }
        else {
            var enc = Instantiate(nextEncounter);
            enc.GetComponent<RectTransform>().SetParent(encArea.GetComponent<RectTransform>());
            // Zeroing both offsets puts the spawned rect's edges on its anchors inside encArea;
            // scale is then reset to 1 and local z to 0.
            enc.GetComponent<RectTransform>().offsetMax = new Vector2(enc.GetComponent<RectTransform>().offsetMax.x, 0);
            enc.GetComponent<RectTransform>().offsetMin = new Vector2(enc.GetComponent<RectTransform>().offsetMin.x, 0);
            enc.GetComponent<RectTransform>().offsetMax = new Vector2(0, enc.GetComponent<RectTransform>().offsetMax.y);
            enc.GetComponent<RectTransform>().offsetMin = new Vector2(0, enc.GetComponent<RectTransform>().offsetMin.y);
            enc.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            enc.GetComponent<RectTransform>().localPosition = new Vector3(enc.GetComponent<RectTransform>().localPosition.x,
                enc.GetComponent<RectTransform>().localPosition.y, 0);
            // From here on, nextEncounter and currentEncounter refer to the spawned instance, not
            // the prefab.
            nextEncounter = enc;
            nextEncounter.GetComponent<Animator>().SetTrigger("MoveIn");
            currentEncounter.GetComponent<Animator>().SetTrigger("MoveOut");
            currentEncounter = nextEncounter;
            // Base stats scale with the kills in this world: base Health 10, 3 kills and enemyMult
            // 1.5 give 45.
            Health = currentEncounter.GetComponent<Encounter>().Health * (currentWorld.enemiesKilled) *
                     currentWorld.enemyMult;
            Gold = currentEncounter.GetComponent<Encounter>().Gold * (currentWorld.enemiesKilled) * currentWorld.enemyMult;
        }
    }

    public void WorldSwap() {
        WantToSwapWorlds = true;
        WorldSwapHit = true;
    }

    public void WorldButtonHit()
    {
        InTransition = true;
        repetitions = 0;
        // Forward case: current world 1 and next world 3 give three slots, filled with
        // transitions[1], transitions[2] and then the encounter.
        if (currentWorld.worldIndex < nextWorld.worldIndex) {
            currentScreens = new GameObject[nextWorld.worldIndex - currentWorld.worldIndex +
                                         1]; // # screens that need to be spawned
            for (int i = 0; i < currentScreens.Length; i++) {
                currentScreens[i] = null;
            }

            for (int i = 0; i < nextWorld.worldIndex - currentWorld.worldIndex; i++) {
                currentScreens[i] = SpawnObject(transitions[currentWorld.worldIndex + i]);
            }

            nextEncounter = nextWorld.randomChooser();
            currentScreens[currentScreens.Length - 1] =
                SpawnObject(nextEncounter); // The last index should always be the next encounter
        }
        else {
            // Backward case: current world 3 and next world 1 give transitions[2], transitions[1]
            // and then the encounter. Equal indexes leave one slot holding only the encounter.
            currentScreens = new GameObject[currentWorld.worldIndex - nextWorld.worldIndex +
                                         1]; // # screens that need to be spawned       
            for (int i = 0; i < currentScreens.Length; i++) {
                currentScreens[i] = null;
            }

            for (int i = 0; i < currentWorld.worldIndex - nextWorld.worldIndex; i++) {
                currentScreens[i] = SpawnObject(transitions[currentWorld.worldIndex - 1 - i]);
                currentScreens[i].GetComponent<RectTransform>().localScale =
                    new Vector3(-1, 1, 1); // Flips the transition
            }

            nextEncounter = nextWorld.randomChooser();
            currentScreens[currentScreens.Length - 1] =
                SpawnObject(nextEncounter); // The last index should always be the next encounter
        }

        // Starts the chain; HalfWayHandler moves each later screen in.
        currentEncounter.GetComponent<Animator>().SetTrigger("MoveOut");
        currentScreens[0].GetComponent<Animator>().SetTrigger("MoveIn");
    }

    /// <summary>
    /// Called from Transition.HalfWay. Each call moves screen repetitions in and the previous
    /// screen out. With three screens, the second call reaches the encounter: it becomes current,
    /// the world switches, and Health and Gold are recomputed for the new world.
    /// </summary>
    public void HalfWayHandler() {
        repetitions++;
        currentScreens[repetitions].GetComponent<Animator>().SetTrigger("MoveIn");
        currentScreens[repetitions - 1].GetComponent<Animator>().SetTrigger("MoveOut");
        // Compares object references to detect the last slot.
        if (currentScreens[repetitions] == currentScreens[currentScreens.Length - 1]) {
            currentEncounter = currentScreens[repetitions];
            currentWorld = nextWorld;
            nextWorld = null;
            Health = currentEncounter.GetComponent<Encounter>().Health * currentWorld.enemiesKilled * currentWorld.enemyMult;
            Gold = currentEncounter.GetComponent<Encounter>().Gold * currentWorld.enemiesKilled * currentWorld.enemyMult;
        }
    }

    /// <summary>
    /// Uses the same placement as moveEncounters: parents the copy under encArea and zeroes its
    /// offsets, scale and z.
    /// </summary>
    public GameObject SpawnObject(GameObject obj) {
        var spawned = Instantiate(obj);
        spawned.GetComponent<RectTransform>().SetParent(encArea.GetComponent<RectTransform>());
        spawned.GetComponent<RectTransform>().offsetMax = new Vector2(spawned.GetComponent<RectTransform>().offsetMax.x, 0);
        spawned.GetComponent<RectTransform>().offsetMin = new Vector2(spawned.GetComponent<RectTransform>().offsetMin.x, 0);
        spawned.GetComponent<RectTransform>().offsetMax = new Vector2(0, spawned.GetComponent<RectTransform>().offsetMax.y);
        spawned.GetComponent<RectTransform>().offsetMin = new Vector2(0, spawned.GetComponent<RectTransform>().offsetMin.y);
        spawned.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        spawned.GetComponent<RectTransform>().localPosition = new Vector3(spawned.GetComponent<RectTransform>().localPosition.x,
            spawned.GetComponent<RectTransform>().localPosition.y, 0);
        return spawned;
    }

    public void die()
    {
        // Pays the Gold computed at spawn before the kill count rises, so the next encounter
        // scales with the new count.
        player.gold += Gold;
        currentWorld.enemiesKilled++;
        moveEncounters();
    }
}
