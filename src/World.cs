/*
 * Holds one world's encounter pool, spawn weights, scaling and price.
 */
using UnityEngine;

public class World : MonoBehaviour
{
    public GameObject[] encounters;
    public double[] RNGWeight;
    public double enemyMult;
    public int enemiesKilled;
    public bool currentWorld;
    public double worldCost;
    public int worldIndex;

    public GameObject randomChooser() {
        // Rolls 1 to 1000. The weights act as ascending cumulative thresholds, so [600, 1001]
        // picks the first encounter for rolls 1 to 599 and the second for 600 to 1000; a roll
        // above every weight returns null.
        int num = Random.Range(1, 1001);
        for (int i = 0; i < RNGWeight.Length; i++) {
            if (num < RNGWeight[i]) {
                return encounters[i];
            }
        }
        return null;
    }
}
