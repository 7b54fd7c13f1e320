/*
 * Shared player stats that other components read and change directly.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerHandler : MonoBehaviour {
    public double ClickDamage;
    public double DPS;
    public double gold;

    void Start()
    {
        
    }
    
    void Update()
    {
        
    }
}
