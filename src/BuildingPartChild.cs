/*
 * Snaps a dependent part onto another part's joint and, once planted, parents it under a connected
 * part; stability calculation and stability coloring do nothing here.
 */
using System.Linq;
using UnityEngine;

public class BuildingPartChild : BuildingPart
{
    public override void Join(Joint joint)
    {
        IsSnapped = true;
        // Picks this part's nearest connection that accepts the target's part type; First throws
        // if no connection qualifies.
        Joint closestOwn = connections.Where(x => x.JoinsTo.Contains(joint.ParentBuildingPart.GetComponent<BuildingPart>().PartType)).OrderBy(x => Vector3.Distance(x.transform.position, joint.transform.position)).First();
        transform.rotation = joint.ParentBuildingPart.transform.rotation;
        // Position is the target's center plus the joint's offset from it plus this part's offset
        // back to its own center.
        transform.position = joint.ParentBuildingPart.transform.position + joint.DirectionFromCenter + closestOwn.DirectionToCenter;
    }

    public override void CalculateStability(DestroyCommand command)
    {
    }

    public override void Plant(bool calculateStability = true)
    {
       
        base.Plant(calculateStability);

        GameObject parent = connections.Where(x=>x.JoinTo!=null).Select(x => x.JoinTo.ParentBuildingPart).FirstOrDefault(x=>x!=null);
        transform.SetParent(parent.transform);
    }

    public override void SetStabilityColor()
    {
    }
}
