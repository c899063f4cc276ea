/*
 * Declares the value sets for building pieces: part kinds, stability node roles, joint kinds,
 * materials and lock states. Each member takes an implicit integer from zero in declaration order,
 * so reordering or inserting members changes stored or compared values.
 */
using UnityEngine;

/// <summary>
/// ROADTILE is last, so new kinds appended after it leave existing numbers unchanged.
/// </summary>
public enum BuildingPartType
{
	Foundation,
	FoundationTriangle,
	Wall,
	Doorway,
	Window,
	WallFrame,
	WallHafl,
	WallLow,
	Floor,
	FloorTriangle,
	FLoorFrame,
	FoundationSteps,
	StailrsL,
	StairsU,
	Roof,
	WoodenWindowBars,
	MetalWindowBars,
	ReinforcedGlassWindow,
	MetalHorizontalEmbrasure,
	MetalVerticalEmbrasure,
	WoodShutters,
	WoodenDoorCodeLock,
	SheetMetalDoorCodeLock,
	ArmoredDoorCodeLock,
	WoodDoubleDoorCodeLock,
	SheetMetalDoubleDoorCodeLock,
	ArmoredDoubleDoorCodeLock,
	GarageDoor,
	MetalShopFront,
	PrisonCellGate,
	PrisonCellWall,
	FloorGrill,
	LadderHatch,
	ReinforcedWindowBars,
	LargeWoodenBox,
	WoodenStorageBox,
	Furnace,
	ToolCupboard,
	SleepingBag,
	CampFire,
	SalvagedShelves,
	ShotgunTrap,
	SnapTrap,
	FloorSpikes,
	LandMine,
	FlameTurret,
	AutoTurret,
	LargeFurnace,
	WoodenLadder,
	ResearchTable,
	WorkBench1,
	TESLACOIL,
	ROADTILE
};

public enum StabilityNodeType
{
	In,
	Out,
	InOut
};

public enum JoinType
{
	/// <summary>
	/// Both is zero, so a default-initialized field reads as a symmetric joint that pairs with
	/// another Both joint.
	/// </summary>
	Both,
	Female,
	Male
};

/// <summary>
/// None is zero, so an unset field reads as None.
/// </summary>
public enum MaterialType
{
	None,
	Wood,
	Stone,
	SheetMetal,
	Armor,
	Twig
};

/// <summary>
/// Internal, so unlike the other enums here it is visible only within its assembly.
/// </summary>
internal enum LockState
{
	Both,
	Locked,
	Unlock
}
