using UnityEngine;

/// <summary>
/// Animation events on a transition screen call these methods.
/// </summary>
public class Transition : MonoBehaviour
{

    /// <summary>
    /// Moves the transition chain forward by one screen.
    /// </summary>
    public void HalfWay() {
        GameObject.Find("EncounterHandler").GetComponent<EncounterHandler>().HalfWayHandler();
    }

    public void OnDelete() {
        Destroy(gameObject);
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
