/*
 * Sets GameController's active material type from a button's number and ticks only the matching
 * button.
 */
using UnityEngine;

public class MaterialChanger : MonoBehaviour
{
    [SerializeField]
    public MaterialChangerItem[] buttons;

    public void MaterialButtonClick(int type) {
        MaterialType mt = (MaterialType)type;

        Debug.Log(mt);

        for (int i = 0; i < buttons.Length; i++)
        {
            // Buttons are matched 1-based: type 2 ticks buttons[1] and unticks the rest, and type
            // 0 ticks none.
            buttons[i].Tick(i == type - 1);
        }

        GameController.GetInstance().ActiveMaterialType = mt;
    }
}
