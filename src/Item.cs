/*
 * Empty component; Grog keeps an array of these as its items.
 */
using UnityEngine;

public class Item : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
