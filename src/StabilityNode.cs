/*
 * Links placed parts for stability. CalculateConnection finds nodes of other placed parts near
 * this node, orders them by their part's stability and connects each pair in both directions.
 * Disconnect clears ConnectedTo and has every linked node drop this one. A linked node that loses
 * its ConnectedTo this way searches for a new one.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Stability link between placed parts; each node keeps at most one ConnectedTo and a list of nodes
/// linked from it.
/// </summary>
public class StabilityNode : MonoBehaviour
{
    public BuildingPart ParentBuildingPart;

    public StabilityNode ConnectedTo;
    public List<StabilityNode> ConnectionFrom = new List<StabilityNode>();
    public StabilityNodeType NodeType;

    public void Awake()
    {
        ParentBuildingPart = transform.parent.parent.gameObject.GetComponent<BuildingPart>();
    }

    public void Connect(StabilityNode node)
    {
        // The first connection made stays ConnectedTo; later ones are only added to ConnectionFrom.
        if (ConnectedTo == null)
        {
            ConnectedTo = node;
        }
        if (!ConnectionFrom.Contains(node))
        {
            ConnectionFrom.Add(node);
        }
    }

    public void Disconnect()
    {
        ConnectedTo = null;
        ConnectionFrom.ForEach(x =>
        {
            x.DisconnectFrom(this);
        });
    }

    public void DisconnectFrom(StabilityNode node)
    {
        if (ConnectionFrom.Contains(node))
        {
            ConnectionFrom.Remove(node);
        }
        if (ConnectedTo == node)
        {
            ConnectedTo = null;
            CalculateConnection();
        }
    }

    public void CalculateConnection()
    {
        // The search radius is 0.5 for InOut nodes on a WallHafl part and 0.01 otherwise, so most
        // nodes link only to nodes at nearly the same position.
        float distance= ParentBuildingPart.PartType == BuildingPartType.WallHafl && this.NodeType == StabilityNodeType.InOut ? 0.5f : 0.01f;
        var inRange = Physics.OverlapSphere(transform.position, distance);
        // Sorting by descending stability means the most stable neighbor is connected first. It
        // therefore becomes ConnectedTo when this node has none. The node's own collider is
        // removed by the x != this filter.
        var nodes = inRange.Select(x => x.GetComponent<StabilityNode>())
            .Where(x => x != null)
            .Where(x => x != this)
            .Where(x => x.ParentBuildingPart.IsPlaced)
            .OrderByDescending(x => x.ParentBuildingPart.stability)
            .ToList();
        nodes.ForEach(x =>
        {
            x.Connect(this);
            this.Connect(x);
        });
    }
}
