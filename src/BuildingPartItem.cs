/*
 * Places a free-standing item onto terrain or onto allowed part types, reparenting it under the
 * supporting part it lands on. Tool cupboards are tracked in the controller's ActiveTCs list from
 * planting until deletion, and that list also blocks placing a new cupboard near an existing one.
 * Ladders are further limited to steep pitches.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BuildingPartItem : BuildingPart
{
    [SerializeField]
    private List<GameObject> groundPoints;
    [SerializeField]
    private List<BuildingPartType> CanBePlacedOn;
    [SerializeField]
    private bool CanBePlacedOnTerrain = true;

    private void Awake()
    {
        base.Awake();
        canBePlacedEverywhere = true;
        canBeRotated = true;
        rotateAmount = 1;
    }

    public override void CalculateStability(DestroyCommand command)
    {
    }

    public override void Join(Joint joint)
    {
    }

    public override void SetStabilityColor()
    {
    }

    public override void Plant(bool calculateStability = true)
    {
        placed = true;
        snapped = true;
        SetSolidMaterial();
        RaycastHit[] results = Physics.RaycastAll(new Ray(transform.position, transform.up * -1), 1);
        // Takes the nearest part hit within one unit below, excluding itself and limited to
        // CanBePlacedOn types; distance is measured to the hit collider's transform, not the hit
        // point.
        Collider collider = results.Where(x=>x.collider.GetComponent<BuildingPart>()!=null && x.collider.GetComponent<BuildingPart>().gameObject!=gameObject).Where(x=>CanBePlacedOn.Contains(x.collider.GetComponent<BuildingPart>().PartType)).OrderBy(x => Vector3.Distance(transform.position,x.collider.transform.position)).Select(x=>x.collider).FirstOrDefault();
        if (collider != null)
        {
            transform.SetParent(collider.transform);
        }
        else
        {
            // With no supporting part, the item goes under the scene object named Building.
            GameObject building = GameObject.Find("Building");
            transform.SetParent(building.transform);
        }

        if (PartType == BuildingPartType.ToolCupboard)
        {
            List <BuildingPartItem> activeTCs = GameController.GetInstance().ActiveTCs;
            // The Contains check keeps a cupboard listed once even if Plant runs again.
            if (!activeTCs.Contains(this))
            {
                activeTCs.Add(this);
            }
        }
    }

    public override void Delete(DestroyCommand command)
    {
        if(PartType == BuildingPartType.ToolCupboard)
        {
            List<BuildingPartItem> activeTCs = GameController.GetInstance().ActiveTCs;
            if (activeTCs.Contains(this))
            {
                activeTCs.Remove(this);
            }
        }
        base.Delete(command);
    }

    public override bool CanBePlaced()
    {
        
        // Rejects a cupboard within 12 units of any active one.
        if (PartType==BuildingPartType.ToolCupboard && GameController.GetInstance().ActiveTCs.Any(x=>Vector3.Distance(x.transform.position,transform.position)<12))
        {
            return false;
        }
        // Every ground point needs, within 0.05 units, a terrain collider (when allowed) or an
        // allowed part other than itself; an empty list passes.
        bool groundPointsSupported = groundPoints.All(x =>
        {
            
            Collider[] results = Physics.OverlapSphere(x.transform.position, 0.05f);
            return results.Where(y=>(CanBePlacedOnTerrain && y.tag == "Terrain") || (y.GetComponent<BuildingPart>()!=null && CanBePlacedOn.Contains(y.GetComponent<BuildingPart>().PartType))).Any(y=>y.gameObject!=gameObject);
        });

        if (PartType == BuildingPartType.WoodenLadder)
        {
            // Accepts an x pitch in (60, 91) or (269, 310): 75 and 290 pass, 0 fails.
            float angle = transform.rotation.eulerAngles.x;
            if (!(angle > 60 && angle < 91))
            {
                if (!(angle < 310 && angle > 269))
                {
                    return false;
                }
            }
        }
        return base.CanBePlaced() && groundPointsSupported;
        
    }
}
