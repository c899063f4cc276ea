/*
 * Tracks whether a part that is still being positioned overlaps another building part, by setting
 * InCollision on the BuildingPart of its parent object from trigger events. Enter and Stay raise
 * the flag and Exit lowers it. All three return early once the part is placed. Wall, wall frame,
 * window and doorway parts ignore floor, floor triangle and floor frame parts, so they can stand
 * on floors without being flagged.
 */
using System.Linq;
using UnityEngine;

public class CollisionController : MonoBehaviour
{
    private BuildingPart part;

    private void Awake()
    {
        // The trigger sits on a child object, so the owning part is read from the parent; every
        // trigger handler dereferences it.
        part = transform.parent.GetComponent<BuildingPart>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (part.IsPlaced)
        {
            return;
        }
        var bp = other.GetComponent<BuildingPart>();
        if (bp == null)
        {
            return;
        }

        // Ignore buildingparts
        if (new BuildingPartType[] {
                BuildingPartType.Wall,
                BuildingPartType.WallFrame,
                BuildingPartType.Window,
                BuildingPartType.Doorway
                }.Contains(part.PartType) &&
            new BuildingPartType[] {
                BuildingPartType.Floor,
                BuildingPartType.FloorTriangle,
                BuildingPartType.FLoorFrame
                }.Contains(bp.PartType))
        {
            return;
        }

        // A collider belonging to the same part is not a collision with itself.
        if (bp != part)
        {
            part.InCollision = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (part.IsPlaced)
        {
            return;
        }
        var bp = other.GetComponent<BuildingPart>();
        if (bp == null)
        {
            return;
        }

        // Any other part leaving clears the flag, even while a different part still overlaps;
        // OnTriggerStay then raises it again on the next physics step.
        if (bp != part)
        {
            part.InCollision = false;
        }
    }

    private void OnTriggerStay(Collider other)
    {
        // Returning once flagged skips repeating the checks on every physics step.
        if (part.IsPlaced || part.InCollision)
        {
            return;
        }
        var bp = other.GetComponent<BuildingPart>();
        if (bp == null)
        {
            return;
        }

        // Ignore buildingparts
        if (new BuildingPartType[] {
                BuildingPartType.Wall,
                BuildingPartType.WallFrame,
                BuildingPartType.Window,
                BuildingPartType.Doorway
                }.Contains(part.PartType) &&
            new BuildingPartType[] {
                BuildingPartType.Floor,
                BuildingPartType.FloorTriangle,
                BuildingPartType.FLoorFrame
                }.Contains(bp.PartType))
        {
            return;
        }

        if (bp != part)
        {
            part.InCollision = true;
        }
    }
}
