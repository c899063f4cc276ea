/*
 * Tests of building: parts are placed through the Setup helpers by picking a part, tapping,
 * dragging and planting, and then checked by position, yaw, parent and stability. One test turns a
 * ghost against the placement rules, checking CanBePlaced and the ghost's colour. Another twists
 * ghosts and reads the yaw that results. Each test starts from NewGame or SmallBase, so the tests
 * share no state of their own.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static BuildingPartType;
using static Setup;

public class BuildTests
{
    /// <summary>
    /// Passes when the two points lie within 0.01 of each other; on failure the message shows both
    /// vectors.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 0.01f, expected + " but " + actual);

    [Fact]
    public void ABaseGoesUpByTapsDragsAndSnaps()
    {
        var game = SmallBase();
        var parts = game.GetAllBuildingParts();
        // Of SmallBase's base, only what is asserted here is known: a foundation stands at (-3, 0,
        // 0).
        Assert.Contains(parts, p => p.PartType == Foundation && Vector3.Distance(p.transform.position, new Vector3(-3, 0, 0)) < 0.01f);
        var wall = Part(Wall);
        Near(new Vector3(1.5f, 1.4f, 0), wall.transform.position);
        // A yaw of 270 means the wall stands turned a quarter turn about the vertical axis.
        Assert.Equal(270, wall.transform.eulerAngles.y, 0.01f);
        var doorway = Part(Doorway);
        var door = Part(WoodenDoorCodeLock);
        Near(new Vector3(0, 1.2f, -1.5f), door.transform.position);
        // A snapped door is reparented to its doorway, so it moves with the doorway.
        Assert.Equal(doorway.transform, door.transform.parent);
        var box = Part(LargeWoodenBox);
        Near(new Vector3(-0.5f, 0.4f, 1), box.transform.position);
        // The box hangs under the first part that GetAllBuildingParts lists.
        Assert.Equal(parts[0].transform, box.transform.parent);
        var floor = Part(Floor);
        Near(new Vector3(0, 2.4f, 0), floor.transform.position);
        Assert.Equal(1, floor.floor);
        // A floor's stability is the sum of its supports' stabilities times 0.7; in EditTests a
        // wall at 0.7 gives the floor above it 0.7 × 0.7 = 0.49.
        Assert.Equal((doorway.stability + wall.stability) * 0.7f, floor.stability, 0.001f);
    }

    [Fact]
    public void ADoorDraggedIntoItsDoorwayStaysSnappedAndPlants()
    {
        NewGame();
        Place(Foundation, 0, 0);
        var doorway = Place(Doorway, 0.6f, -1.8f);
        // The drag ends at (0, 0.4, -1.5), but the door must still end up at the doorway's snap
        // point of (0, 1.2, -1.5).
        DragIn(WoodenDoorCodeLock, new Vector3(4, 0, -4), new Vector3(0, 0.4f, -1.5f));
        var door = Part(WoodenDoorCodeLock);
        Near(new Vector3(0, 1.2f, -1.5f), door.transform.position);
        Assert.Equal(doorway.transform, door.transform.parent);
    }

    [Fact]
    public void GhostsAreRefusedWhereThePlacementRulesSayAndShowRed()
    {
        var game = NewGame();
        Pick(Foundation);
        Player.Tap(Vector3.zero);
        Player.Wait(0.1f);
        // Only one channel of each colour is compared: blue for a ghost that can be placed, red
        // for one that cannot.
        Assert.Equal(Color.blue.b, Ghost.GetComponent<MeshRenderer>().material.color.b);
        // A foundation lifted 0.5 off the ground is refused.
        Ghost.transform.position = new Vector3(0, 0.5f, 0);
        Player.Wait(0.1f);
        Assert.False(Ghost.CanBePlaced());
        Assert.Equal(Color.red.r, Ghost.GetComponent<MeshRenderer>().material.color.r);
        Ghost.transform.position = Vector3.zero;
        Player.Click("PlantButton");

        Pick(Wall);
        // A wall far from every foundation is refused, and Click then reports that the plant
        // button did nothing.
        Player.Tap(new Vector3(8, 0, -8));
        Player.Wait(0.1f);
        Assert.False(Ghost.CanBePlaced());
        Assert.False(Player.Click("PlantButton"));

        Place(LargeWoodenBox, 6, 0);
        Pick(LargeWoodenBox);
        Player.Tap(new Vector3(6, 0, -3));
        // A box at x 6.5 would overlap the box already planted at x 6.
        Ghost.transform.position = new Vector3(6.5f, 0, 0);
        Player.Wait(0.1f);
        Assert.False(Ghost.CanBePlaced());

        Place(ToolCupboard, -8, 0);
        Pick(ToolCupboard);
        Player.Tap(new Vector3(-8, 0, -8));
        Player.Wait(0.1f);
        Assert.False(Ghost.CanBePlaced());
        // The cupboard placed at (-8, 0, -8) is refused as too close to the one at (-8, 0, 0),
        // while at 12.5 away it is accepted.
        Ghost.transform.position = new Vector3(-8, 0, -12.5f);
        Assert.True(Ghost.CanBePlaced());

        Pick(WoodenLadder);
        Player.Tap(new Vector3(4, 0, -6));
        Player.Wait(0.1f);
        Assert.False(Ghost.CanBePlaced());
        // The same ladder that is refused upright is accepted once it is tilted 75 degrees about
        // x.
        Ghost.transform.rotation = Quaternion.Euler(75, 0, 0);
        Assert.True(Ghost.CanBePlaced());
    }

    [Fact]
    public void ATwistTurnsAGhostInStepsOfItsRotateAmount()
    {
        NewGame();
        Pick(Foundation);
        Player.Tap(Vector3.zero);
        // Each twist is checked only by the yaw that results: 100 leaves the foundation at 270 and
        // the wall at 0, and -30.5 leaves the furnace at 30.
        Player.Twist(Vector3.zero, 100);
        Assert.Equal(270, Ghost.transform.eulerAngles.y, 0.01f);
        Pick(Wall);
        Player.Tap(new Vector3(8, 0, -8));
        Player.Twist(new Vector3(8, 1, -8), 100);
        Assert.Equal(0, Ghost.transform.eulerAngles.y, 0.01f);
        Pick(Furnace);
        Player.Tap(new Vector3(8, 0, -8));
        Player.Twist(new Vector3(8, 0, -8), -30.5f);
        Assert.Equal(30, Ghost.transform.eulerAngles.y, 0.01f);
    }
}
