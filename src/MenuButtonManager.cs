/*
 * Tab-style menu: each Hit method stores a 1-based index and calls MenuUpdate. MenuUpdate first
 * whitens every button and hides both panels, then greys the chosen button and shows its panel, so
 * only one tab stays marked.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuButtonManager : MonoBehaviour
{
    /// <summary>
    /// 1 is shop, 2 world, 3 rebirth and 4 settings; button i sits at buttons[i - 1].
    /// </summary>
    public int buttonIndex;
    public GameObject[] buttons;
    public GameObject ShopObjects;
    public GameObject WorldObjects;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void ShopButtonHit() {
        buttonIndex = 1;
        MenuUpdate();
    }
    
    public void WorldButtonHit() {
        buttonIndex = 2;
        MenuUpdate();
    }

    public void RebirthButtonHit() {
        buttonIndex = 3;
        MenuUpdate();
    }
    
    public void SettingsButtonHit() {
        buttonIndex = 4;
        MenuUpdate();
    }
    
    public void MenuUpdate() {
        buttonReset();
        buttonActions();
    }
    // Resets buttons
    public void buttonReset() {
        foreach (GameObject button in buttons) {
            button.GetComponent<Image>().color = Color.white;
        }
        
        ShopObjects.SetActive(false);
        WorldObjects.SetActive(false);
    }
    // Activates buttons
    public void buttonActions() {
        if (buttonIndex == 1) {
            buttons[buttonIndex - 1].GetComponent<Image>().color = Color.gray;
            ShopObjects.SetActive(true);
        }
        
        else if (buttonIndex == 2) {
            buttons[buttonIndex - 1].GetComponent<Image>().color = Color.gray;
            WorldObjects.SetActive(true);
        }
        
        else if (buttonIndex == 3) {
            // Rebirth and settings only mark their button; no panel is shown for either.
            buttons[buttonIndex - 1].GetComponent<Image>().color = Color.gray;
        }
        
        else if (buttonIndex == 4) {
            buttons[buttonIndex - 1].GetComponent<Image>().color = Color.gray;
        }
    }
}
