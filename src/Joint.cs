/*
 * Marks a snap point on a building part. When an unplaced, unsnapped part of an accepted type
 * enters the trigger while JoinTo is empty, the joint passes itself to that part's Join. The
 * owning part sits two levels up the hierarchy, and the distance and direction helpers measure
 * from its position.
 */
using System.Linq;
using UnityEngine;

public class Joint : MonoBehaviour
{
    [SerializeField] public BuildingPartType[] JoinsTo;
    [SerializeField] public float RotationY;
    [SerializeField] public Joint JoinTo;
    [SerializeField] public JoinType Type;
    [SerializeField, HideInInspector] public GameObject ParentBuildingPart;

    public void Awake()
    {
        ParentBuildingPart = transform.parent.parent.gameObject;
    }

    public float DistanceToEdge
    {
        get
        {
            return Vector3.Distance(transform.position, transform.parent.parent.transform.position);
        }
    }

    public Vector3 DirectionFromCenter
    {
        get
        {
            return transform.position - transform.parent.parent.transform.position;
        }
    }

    public Vector3 DirectionToCenter
    {
        get
        {
            return transform.parent.parent.transform.position - transform.position;
        }
    }



    private void OnTriggerEnter(Collider other)
    {
        var bp = other.GetComponent<BuildingPart>();
        if (bp == null || bp.IsPlaced || bp.IsSnapped)
        {
            return;
        }
        if (JoinTo == null && JoinsTo.Contains(bp.PartType))
        {
            bp.Join(this);
        }
    }

    /// <summary>
    /// Clearing JoinTo frees the joint, so OnTriggerEnter can offer it to a part again.
    /// </summary>
    public void Disconnect()
    {
        JoinTo = null;
    }
}
