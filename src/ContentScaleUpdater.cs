/*
 * Sizes the grid layout's cells from the canvas RectTransform's size. For each axis, a set mult
 * flag divides the size by x or y, giving that many cells across; an unset flag subtracts x or y
 * as a fixed margin instead. With width 1000 and x 4, the cell width is 250 when divided and 996
 * when subtracted.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContentScaleUpdater : MonoBehaviour
{
    public RectTransform canvy;
    public GridLayoutGroup glg;
    public int x, y;
    public bool multX, multY;
    void Start()
    {
        Reformat();
    }

    public void Reformat() {
        if (multX) {
            if (multY) {
                glg.cellSize = new Vector2(canvy.sizeDelta.x/x, canvy.sizeDelta.y/y);
            }
            else {
                glg.cellSize = new Vector2(canvy.sizeDelta.x/x, canvy.sizeDelta.y - y);
            }
        }
        
        else if (multY) {
            glg.cellSize = new Vector2(canvy.sizeDelta.x - x, canvy.sizeDelta.y /y);
        }
        
        else {
            glg.cellSize = new Vector2(canvy.sizeDelta.x - x, canvy.sizeDelta.y - y);
        }
    }
}
