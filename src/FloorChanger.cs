/*
 * Steps the displayed floor between 0 and GameController's MaxFloor, showing "Inf." in place of a
 * number at the top. Each click first recalculates MaxFloor, then updates the two buttons, asks
 * GameController to render the chosen floor and refreshes the label.
 */
using UnityEngine;
using UnityEngine.UI;

public class FloorChanger : MonoBehaviour
{
    public int CurrentFloor { get; set; }
    public Text label;
    [SerializeField]
    private Button upButton;
    [SerializeField]
    private Button downButton;

    public bool infinity = true;

    /// <summary>
    /// The view opens in the "Inf." state because infinity starts true, so the label reads "Inf."
    /// even though CurrentFloor is 1.
    /// </summary>
    void Start()
    {
        CurrentFloor = 1;
        SetFloorNumber();
        upButton.interactable = false;
        downButton.interactable = true;
    }

    public void UpClick() {
        GameController.GetInstance().RecalculateMaxFloor();
        if (CurrentFloor > GameController.GetInstance().MaxFloor) {
            return;
        }
        CurrentFloor += 1;
        // Reaching or passing MaxFloor returns to the "Inf." view. For example, with MaxFloor 3,
        // going up from floor 2 gives floor 3, which is rendered but labelled "Inf.", and the up
        // button is disabled.
        if (CurrentFloor >= GameController.GetInstance().MaxFloor) {
            infinity = true;
            upButton.interactable = false;
            downButton.interactable = true;
        }
        if (CurrentFloor > 0) {
            downButton.interactable = true;
        }
        GameController.GetInstance().RenderFloor(CurrentFloor);
        SetFloorNumber();
    }

    public void DownClick() {
        GameController.GetInstance().RecalculateMaxFloor();
        // Floor 0 is the lowest, so a down click there is ignored before anything changes.
        if (CurrentFloor < 1) {
            return;
        }
        // Leaving Inf. goes straight to one below MaxFloor, but not below floor 0; e.g. MaxFloor 3
        // gives floor 2.
        if (infinity)
        {
            infinity = false;
            CurrentFloor = Mathf.Max(0, GameController.GetInstance().MaxFloor - 1);
            upButton.interactable = true;
            downButton.interactable = true;
        }
        else {
            CurrentFloor -= 1;
        }
        
        // At floor 0 only the up button stays usable.
        if (CurrentFloor == 0) {
            upButton.interactable = true;
            downButton.interactable = false;
        }
        GameController.GetInstance().RenderFloor(CurrentFloor);
        SetFloorNumber();
    }

    void SetFloorNumber() {
        if (infinity)
        {
            label.text = "Inf.";
        }
        else {
            label.text = CurrentFloor.ToString();
        }
    }
}
