// The host's part: the prefab bank, one building part prefab per BuildingPartType at its enum
// index. Art is a blank placeholder: plain boxes and colours.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static BuildingPartType;

static class Prefabs
{
    static readonly BuildingPartType[] Foundations = { Foundation, FoundationTriangle, FoundationSteps };
    static readonly BuildingPartType[] Walls = { Wall, Doorway, Window, WallFrame, WallHafl, WallLow, PrisonCellWall };
    static readonly BuildingPartType[] Floors = { Floor, FloorTriangle, FLoorFrame, Roof, FloorGrill, LadderHatch };
    static readonly BuildingPartType[] Stairs = { StailrsL, StairsU };
    static readonly BuildingPartType[] Doors = { WoodenDoorCodeLock, SheetMetalDoorCodeLock, ArmoredDoorCodeLock, PrisonCellGate };
    static readonly BuildingPartType[] WideDoors = { WoodDoubleDoorCodeLock, SheetMetalDoubleDoorCodeLock, ArmoredDoubleDoorCodeLock, GarageDoor, MetalShopFront };
    static readonly BuildingPartType[] Fittings = { WoodenWindowBars, MetalWindowBars, ReinforcedGlassWindow, MetalHorizontalEmbrasure,
        MetalVerticalEmbrasure, WoodShutters, ReinforcedWindowBars };

    static Material ghost, stability, plain;
    static Material[] tiers;

    public static GameObject[] Bank()
    {
        ghost = Build.Material("Ghost", new Color(1, 1, 1, 0.3f));
        stability = Build.Material("Stability", Color.green);
        plain = Build.Material("Plain", Build.Blank);
        tiers = new[] { "Wood", "Stone", "SheetMetal", "Armor", "Twig" }.Select(n => Build.Material(n, Build.Blank)).ToArray();
        return Enum.GetValues(typeof(BuildingPartType)).Cast<BuildingPartType>().Select(Make).Select(Host.MakePrefab).ToArray();
    }

    static GameObject Make(BuildingPartType type)
    {
        if (Foundations.Contains(type)) return Slab(type);
        if (Walls.Contains(type)) return Upright(type);
        if (Floors.Contains(type)) return Deck(type);
        if (Stairs.Contains(type)) return Stair(type);
        if (Doors.Contains(type)) return Fitting(type, Doorway, new Vector3(1, 1.6f, 0.1f));
        if (WideDoors.Contains(type)) return Fitting(type, WallFrame, new Vector3(2.4f, 1.6f, 0.1f));
        if (Fittings.Contains(type)) return Fitting(type, Window, new Vector3(1, 1, 0.1f));
        return Item(type);
    }

    /// <summary>The root every part shares: its class, renderer, box, kinematic body and collision child.</summary>
    static GameObject Part<T>(BuildingPartType type, Vector3 size, Vector3 centre, float offsetY, bool tiered, bool free, bool turns) where T : BuildingPart
    {
        var go = new GameObject(type.ToString());
        go.AddComponent<MeshRenderer>().sharedMaterial = plain;
        Build.Add<BoxCollider>(go, ("center", centre), ("size", size));
        go.AddComponent<Rigidbody>().isKinematic = true;
        var collision = Build.Node("Collision", go.transform);
        Build.Add<BoxCollider>(collision, ("center", centre), ("size", size * 0.8f), ("isTrigger", true));
        collision.AddComponent<CollisionController>();
        Build.Node("Joints", go.transform);
        Build.Node("Nodes", go.transform);
        Build.Add<T>(go, ("PartType", type), ("OffsetY", offsetY), ("ghostMaterial", ghost), ("stabilityMaterial", stability),
            ("materialsTypes", tiers), ("AllowMaterialChange", tiered), ("canBePlacedEverywhere", free), ("canBeRotated", turns),
            ("stability", typeof(T) == typeof(BuildingPart) ? 0f : 1f));
        return go;
    }

    /// <summary>A snap point two levels below the part: a trigger sphere, or a trigger box where an opening is given.</summary>
    static void Joint(GameObject part, Vector3 position, JoinType type, BuildingPartType[] joinsTo, Rect? opening = null)
    {
        var go = Build.Node("Joint", part.transform.Find("Joints"));
        go.transform.localPosition = position;
        if (opening is Rect o) Build.Add<BoxCollider>(go, ("size", new Vector3(o.width, o.height, 1)), ("isTrigger", true));
        else Build.Add<SphereCollider>(go, ("radius", 0.25f), ("isTrigger", true));
        Build.Add<Joint>(go, ("Type", type), ("JoinsTo", joinsTo));
    }

    static void Node(GameObject part, Vector3 position, StabilityNodeType type)
    {
        var go = Build.Node("Node", part.transform.Find("Nodes"));
        go.transform.localPosition = position;
        Build.Add<SphereCollider>(go, ("radius", 0.05f), ("isTrigger", true));
        Build.Add<StabilityNode>(go, ("NodeType", type));
    }

    static Vector3[] Edges(float x, float y, float z) => new[] { new Vector3(x, y, 0), new Vector3(-x, y, 0), new Vector3(0, y, z), new Vector3(0, y, -z) };

    /// <summary>A slab on the ground: foundations meet edge to edge, walls stand on its top edges, stairs on its centre.</summary>
    static GameObject Slab(BuildingPartType type)
    {
        float depth = type == Foundation ? 3 : type == FoundationTriangle ? 2.6f : 1.5f;
        var go = Part<BuildingPart>(type, new Vector3(3, 0.4f, depth), new Vector3(0, 0.2f, 0), 0, true, true, true);
        foreach (var e in Edges(1.5f, 0.2f, depth / 2)) Joint(go, e, JoinType.Both, Foundations);
        foreach (var e in Edges(1.5f, 0.4f, depth / 2))
        {
            Joint(go, e, JoinType.Male, Walls);
            Node(go, e, StabilityNodeType.Out);
        }
        Joint(go, new Vector3(0, 0.4f, 0), JoinType.Male, Stairs);
        Node(go, new Vector3(0, 0.4f, 0), StabilityNodeType.Out);
        return go;
    }

    /// <summary>A wall 3 wide, standing on its bottom joint, carrying walls and floors on its top; openings hold fittings.</summary>
    static GameObject Upright(BuildingPartType type)
    {
        float h = type == WallHafl ? 1 : type == WallLow ? 0.7f : 2;
        var go = Part<BuildingPart>(type, new Vector3(3, h, 0.2f), Vector3.zero, h / 2, true, false, false);
        Joint(go, new Vector3(0, -h / 2, 0), JoinType.Female, Foundations.Concat(Floors).Concat(Walls).ToArray());
        Joint(go, new Vector3(0, h / 2, 0), JoinType.Male, Walls.Concat(Floors).ToArray());
        Joint(go, new Vector3(1.5f, 0, 0), JoinType.Both, Walls);
        Joint(go, new Vector3(-1.5f, 0, 0), JoinType.Both, Walls);
        Node(go, new Vector3(0, -h / 2, 0), StabilityNodeType.In);
        Node(go, new Vector3(0, h / 2, 0), StabilityNodeType.Out);
        Node(go, new Vector3(1.5f, 0, 0), StabilityNodeType.InOut);
        Node(go, new Vector3(-1.5f, 0, 0), StabilityNodeType.InOut);
        var opening = type == Doorway ? new Rect(-0.5f, -1, 1, 1.6f) : type == Window ? new Rect(-0.5f, -0.4f, 1, 1)
            : type == WallFrame ? new Rect(-1.2f, -1, 2.4f, 1.6f) : (Rect?)null;
        if (opening is Rect o)
        {
            var box = go.GetComponent<BoxCollider>();
            box.center = new Vector3(0, (o.yMax + 1) / 2, 0);
            box.size = new Vector3(3, 1 - o.yMax, 0.2f);
            Build.Add<BoxCollider>(go, ("center", new Vector3((o.xMin - 1.5f) / 2, 0, 0)), ("size", new Vector3(o.xMin + 1.5f, 2, 0.2f)));
            Build.Add<BoxCollider>(go, ("center", new Vector3((o.xMax + 1.5f) / 2, 0, 0)), ("size", new Vector3(1.5f - o.xMax, 2, 0.2f)));
            if (o.yMin > -1) Build.Add<BoxCollider>(go, ("center", new Vector3(0, (o.yMin - 1) / 2, 0)), ("size", new Vector3(o.width, o.yMin + 1, 0.2f)));
            var fits = type == Doorway ? Doors : type == Window ? Fittings : WideDoors;
            Joint(go, new Vector3(0, o.center.y, 0), JoinType.Male, fits, o);
        }
        return go;
    }

    /// <summary>A floor or roof slab 3 by 3 that rests on wall tops, meets floors edge to edge and carries walls.</summary>
    static GameObject Deck(BuildingPartType type)
    {
        float depth = type == FloorTriangle ? 2.6f : 3;
        var go = Part<BuildingPart>(type, new Vector3(3, 0.2f, depth), Vector3.zero, 0, true, false, true);
        foreach (var e in Edges(1.5f, 0, depth / 2))
        {
            Joint(go, e, JoinType.Female, Walls);
            Joint(go, e, JoinType.Male, Walls);
            Joint(go, e, JoinType.Both, Floors);
            Node(go, e, StabilityNodeType.In);
        }
        return go;
    }

    static GameObject Stair(BuildingPartType type)
    {
        var go = Part<BuildingPart>(type, new Vector3(3, 2, 3), Vector3.zero, 1, true, false, true);
        Joint(go, new Vector3(0, -1, 0), JoinType.Female, Foundations);
        Node(go, new Vector3(0, -1, 0), StabilityNodeType.In);
        return go;
    }

    /// <summary>A door or window fitting that hangs in the opening of its wall and follows it.</summary>
    static GameObject Fitting(BuildingPartType type, BuildingPartType host, Vector3 size)
    {
        var go = Part<BuildingPartChild>(type, size, Vector3.zero, size.y / 2, false, false, false);
        Joint(go, Vector3.zero, JoinType.Female, new[] { host });
        if (type.ToString().EndsWith("CodeLock") || type == GarageDoor)
        {
            var codelock = Build.Node("Codelock", go.transform);
            codelock.transform.localPosition = new Vector3(size.x / 2 - 0.2f, 0, -0.1f);
            codelock.AddComponent<MeshRenderer>().sharedMaterial = plain;
            Build.Wire(go.GetComponent<BuildingPart>(), ("Codelock", codelock));
        }
        return go;
    }

    /// <summary>A deployable item or trap standing on its four ground points, on the terrain or on floors.</summary>
    static GameObject Item(BuildingPartType type)
    {
        var size = type == WoodenLadder ? new Vector3(0.8f, 3, 0.2f) : type == ToolCupboard ? new Vector3(0.8f, 2, 0.5f) : Vector3.one;
        var go = Part<BuildingPartItem>(type, size, new Vector3(0, size.y / 2, 0), 0, false, true, true);
        var points = Build.Node("GroundPoints", go.transform);
        var ground = new List<GameObject>();
        foreach (var x in new[] { -0.4f, 0.4f })
            foreach (var z in new[] { -0.4f, 0.4f })
            {
                var p = Build.Node("GroundPoint", points.transform);
                // A ladder leans on the line of its feet, so its points lie on the axis it tilts about.
                p.transform.localPosition = new Vector3(x * size.x, 0, type == WoodenLadder ? 0 : z * size.z);
                ground.Add(p);
            }
        Build.Wire(go.GetComponent<BuildingPartItem>(), ("groundPoints", ground),
            ("CanBePlacedOn", Foundations.Concat(new[] { Floor, FloorTriangle, FLoorFrame }).ToList()));
        return go;
    }
}
