using UnityEngine;

/// <summary>
/// Turns the player's touches into building: a tap selects a placed part or spawns the ghost of
/// the active part, a drag moves the ghost and a two-finger twist turns it. Reads the first
/// touch, else the mouse, and does nothing while the radial build menu is open.
/// </summary>
public class InputController : MonoBehaviour
{
    [SerializeField]
    private BuildingMenu buildMenu;
    // A press that moves less than this many pixels before its release is a tap.
    [SerializeField]
    private float tapDistance = 10f;

    private bool pressed;
    private bool moved;
    private Vector3 pressPosition;
    private Vector3 lastPosition;
    private BuildingPart dragged;
    private float twistAngle;

    private void Update()
    {
        if (buildMenu.gameObject.activeSelf)
        {
            pressed = false;
            return;
        }
        if (Input.touchCount > 1)
        {
            pressed = false;
            Twist();
            return;
        }

        Vector3 inputPos;
        bool down, up;
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            inputPos = touch.position;
            down = touch.phase == TouchPhase.Began;
            up = touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled;
        }
        else
        {
            inputPos = Input.mousePosition;
            down = Input.GetMouseButtonDown(0);
            up = Input.GetMouseButtonUp(0);
        }

        GameController game = GameController.GetInstance();
        RaycastHit hit;
        if (down)
        {
            pressed = true;
            moved = false;
            pressPosition = lastPosition = inputPos;
            // A press on the ghost picks it up; layer 2 then lets the rays pass through it.
            if (game.ActivePartGo != null && Cast(inputPos, out hit) && hit.collider.gameObject == game.ActivePartGo)
            {
                dragged = game.ActivePartGo.GetComponent<BuildingPart>();
                dragged.BeginDrag();
            }
        }
        else if (pressed && !up && inputPos != lastPosition)
        {
            moved = moved || Vector3.Distance(inputPos, pressPosition) > tapDistance;
            lastPosition = inputPos;
            if (dragged != null && moved)
            {
                // Unsnapping is refused for a short delay after a snap, and the ghost stays put
                // until it is accepted.
                dragged.IsSnapped = false;
                if (!dragged.IsSnapped && Cast(inputPos, out hit))
                {
                    dragged.transform.position = hit.point + Vector3.up * dragged.OffsetY;
                }
            }
        }
        if (up && pressed)
        {
            pressed = false;
            if (dragged != null)
            {
                dragged.EndDrag();
                dragged = null;
            }
            else if (!moved && Cast(inputPos, out hit))
            {
                BuildingPart part = hit.collider.GetComponent<BuildingPart>();
                if (part != null && part.IsPlaced)
                {
                    game.SelectBuildingPart(part);
                }
                else if (game.ActivePart.HasValue && game.ActivePartGo == null)
                {
                    game.SpawnGhost(hit.point);
                }
            }
        }
    }

    /// <summary>
    /// Turns the ghost about the vertical axis by whole steps of its RotateAmount as the angle
    /// between the two fingers changes; counter-clockwise on the screen turns it to the left.
    /// </summary>
    private void Twist()
    {
        Touch first = Input.GetTouch(0);
        Touch second = Input.GetTouch(1);
        float angle = Mathf.Atan2(second.position.y - first.position.y, second.position.x - first.position.x) * Mathf.Rad2Deg;
        if (first.phase == TouchPhase.Began || second.phase == TouchPhase.Began)
        {
            twistAngle = angle;
            return;
        }
        GameObject ghost = GameController.GetInstance().ActivePartGo;
        if (ghost == null || !ghost.GetComponent<BuildingPart>().CanBeRotated)
        {
            return;
        }
        BuildingPart part = ghost.GetComponent<BuildingPart>();
        int steps = (int)((Mathf.Repeat(angle - twistAngle + 180, 360) - 180) / part.RotateAmount);
        if (steps != 0)
        {
            ghost.transform.RotateAround(part.RotateAroundPoint, Vector3.up, -steps * part.RotateAmount);
            twistAngle += steps * part.RotateAmount;
        }
    }

    private bool Cast(Vector3 screenPosition, out RaycastHit hit)
    {
        return Physics.Raycast(Camera.main.ScreenPointToRay(screenPosition), out hit, Mathf.Infinity, Physics.DefaultRaycastLayers, QueryTriggerInteraction.Ignore);
    }
}
