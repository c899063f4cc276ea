/*
 * Toggles between solid and stability views on each SetStability call, swapping the icon and
 * telling GameController which view to apply.
 */
using UnityEngine;
using UnityEngine.UI;

public class StabilityViewChanger : MonoBehaviour
{
    [SerializeField] private Sprite solidSprite;
    [SerializeField] private Sprite stabilitySprite;

    [SerializeField] private Image icon;

    /// <summary>
    /// Starts true, so the first call switches to the stability view.
    /// </summary>
    private bool solid = true;

    public void SetStability()
    {
        solid = !solid;

        if (solid)
        {
            icon.sprite = solidSprite;
            GameController.GetInstance().SetSolidView();
        }
        else
        {
            icon.sprite = stabilitySprite;
            GameController.GetInstance().SetStabilityView();
        }
    }
}
