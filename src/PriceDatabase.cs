/*
 * Holds a fixed in-memory price table for buildable parts and answers cost lookups by part type
 * and material. The constructor fills PriceDb with BuildingPartPrice entries, and each entry maps
 * MaterialType keys to a PartPrice that records how much of each resource the part costs.
 * Structural parts such as foundations, walls, floors and frames carry five material tiers.
 * Deployables such as doors, traps, boxes and workbenches carry a single entry under
 * MaterialType.None. The two-key indexer scans that list on every call and returns the matching
 * PartPrice, or a zero-cost PartPrice when the pair is not in the table.
 */
using System.Collections.Generic;
using System.Linq;


/// <summary>
/// The price table is built once per instance, and every query afterwards goes through the indexer.
/// There is no load, save or refresh path here, so changing a cost means editing the constructor's
/// initializer or changing PriceDb at run time. Each new PriceDatabase builds its own list and
/// dictionaries, so two instances never share entries. A change made through one instance's PriceDb
/// stays invisible to the other instance. Only the indexer reads the table inside this class, and
/// its first-match search makes the order of entries in the list significant.
/// </summary>
public class PriceDatabase
{
    /// <summary>
    /// The list is the only store the indexer reads. The setter is private, so outside code cannot
    /// swap in a new list. The getter still hands out the same List object, though, so code holding
    /// it can add, remove or reorder BuildingPartPrice entries. It can also change an entry's
    /// PriceList, and the next indexer call sees the change. Because the lookup takes the first
    /// entry whose PartType matches and whose PriceList has the requested key, an entry added at
    /// the end never overrides an earlier entry for the same pair. It only fills in a pair that no
    /// earlier entry supplies.
    /// </summary>
    public List<BuildingPartPrice> PriceDb { get; private set; }

    /// <summary>
    /// The constructor takes no arguments and does all of its work in one collection initializer.
    /// It allocates a fresh list, one fresh dictionary per part, and one fresh PartPrice per price.
    /// When the constructor returns, every part listed here already has its prices in place, so the
    /// indexer can be used right away with no setup call. Building a PriceDatabase costs that whole
    /// allocation each time. Code that needs prices in many places can keep one instance and reuse
    /// it, and it still gets the same results because the data is identical in every instance.
    /// </summary>
    public PriceDatabase()
    {
        // The target-typed new() entries are BuildingPartPrice objects added in written order.
        // That order matters because the indexer uses FirstOrDefault and returns the first entry
        // whose PartType matches and whose PriceList contains the requested material. No entry
        // repeats a part type in this list, so today each lookup has at most one candidate. If
        // someone adds a second entry with an existing PartType, the earlier entry still wins for
        // every material that both entries list. The later entry only supplies materials that the
        // earlier entry lacks.
        PriceDb = new List<BuildingPartPrice>
        {
            new ()
            {
                // Each structural entry prices the same five tiers, and each tier charges a single
                // resource. Wood and Twig both charge Wood, Stone charges Stone, SheetMetal
                // charges Metal, and Armor charges HQMetal. Across the full-size parts the Stone
                // amount is one and a half times the Wood amount: for this Foundation, 200 Wood
                // against 300 Stone. The Twig amount is a quarter of the Wood amount, 50 here.
                // Half-size entries such as Floor use 100/150/100/13/25. FoundationSteps mixes the
                // two sets, with 100 Wood but 200 Metal and 25 HQMetal, so nothing here can be
                // derived by scaling one row.
                PartType = BuildingPartType.Foundation,
                PriceList = new Dictionary<MaterialType, PartPrice>
                {
                    { MaterialType.Wood, new PartPrice { Wood = 200, Stone = 0, Metal = 0, HQMetal = 0 } },
                    { MaterialType.Stone, new PartPrice { Wood = 0, Stone = 300, Metal = 0, HQMetal = 0 } },
                    { MaterialType.SheetMetal, new PartPrice { Wood = 0, Stone = 0, Metal = 200, HQMetal = 0 } },
                    { MaterialType.Armor, new PartPrice { Wood = 0, Stone = 0, Metal = 0, HQMetal = 25 } },
                    { MaterialType.Twig, new PartPrice { Wood = 50, Stone = 0, Metal = 0, HQMetal = 0 } }
                }
            },
            new ()
            {
                PartType = BuildingPartType.Wall, PriceList = new Dictionary<MaterialType, PartPrice>
                {
                    { MaterialType.Wood, new PartPrice { Wood = 200, Stone = 0, Metal = 0, HQMetal = 0 } },
                    { MaterialType.Stone, new PartPrice { Wood = 0, Stone = 300, Metal = 0, HQMetal = 0 } },
                    { MaterialType.SheetMetal, new PartPrice { Wood = 0, Stone = 0, Metal = 200, HQMetal = 0 } },
                    { MaterialType.Armor, new PartPrice { Wood = 0, Stone = 0, Metal = 0, HQMetal = 25 } },
                    { MaterialType.Twig, new PartPrice { Wood = 50, Stone = 0, Metal = 0, HQMetal = 0 } }
                }
            },
            new ()
            {
                PartType = BuildingPartType.WallHafl, PriceList = new Dictionary<MaterialType, PartPrice>
                {
                    { MaterialType.Wood, new PartPrice { Wood = 200, Stone = 0, Metal = 0, HQMetal = 0 } },
                    { MaterialType.Stone, new PartPrice { Wood = 0, Stone = 300, Metal = 0, HQMetal = 0 } },
                    { MaterialType.SheetMetal, new PartPrice { Wood = 0, Stone = 0, Metal = 200, HQMetal = 0 } },
                    { MaterialType.Armor, new PartPrice { Wood = 0, Stone = 0, Metal = 0, HQMetal = 25 } },
                    { MaterialType.Twig, new PartPrice { Wood = 50, Stone = 0, Metal = 0, HQMetal = 0 } }
                }
            },
            new ()
            {
                PartType = BuildingPartType.StailrsL, PriceList = new Dictionary<MaterialType, PartPrice>
                {
                    { MaterialType.Wood, new PartPrice { Wood = 200, Stone = 0, Metal = 0, HQMetal = 0 } },
                    { MaterialType.Stone, new PartPrice { Wood = 0, Stone = 300, Metal = 0, HQMetal = 0 } },
                    { MaterialType.SheetMetal, new PartPrice { Wood = 0, Stone = 0, Metal = 200, HQMetal = 0 } },
                    { MaterialType.Armor, new PartPrice { Wood = 0, Stone = 0, Metal = 0, HQMetal = 25 } },
                    { MaterialType.Twig, new PartPrice { Wood = 50, Stone = 0, Metal = 0, HQMetal = 0 } }
                }
            },
            new ()
            {
                PartType = BuildingPartType.StairsU, PriceList = new Dictionary<MaterialType, PartPrice>
                {
                    { MaterialType.Wood, new PartPrice { Wood = 200, Stone = 0, Metal = 0, HQMetal = 0 } },
                    { MaterialType.Stone, new PartPrice { Wood = 0, Stone = 300, Metal = 0, HQMetal = 0 } },
                    { MaterialType.SheetMetal, new PartPrice { Wood = 0, Stone = 0, Metal = 200, HQMetal = 0 } },
                    { MaterialType.Armor, new PartPrice { Wood = 0, Stone = 0, Metal = 0, HQMetal = 25 } },
                    { MaterialType.Twig, new PartPrice { Wood = 50, Stone = 0, Metal = 0, HQMetal = 0 } }
                }
            },
            new ()
            {
                PartType = BuildingPartType.Roof, PriceList = new Dictionary<MaterialType, PartPrice>
                {
                    { MaterialType.Wood, new PartPrice { Wood = 200, Stone = 0, Metal = 0, HQMetal = 0 } },
                    { MaterialType.Stone, new PartPrice { Wood = 0, Stone = 300, Metal = 0, HQMetal = 0 } },
                    { MaterialType.SheetMetal, new PartPrice { Wood = 0, Stone = 0, Metal = 200, HQMetal = 0 } },
                    { MaterialType.Armor, new PartPrice { Wood = 0, Stone = 0, Metal = 0, HQMetal = 25 } },
                    { MaterialType.Twig, new PartPrice { Wood = 50, Stone = 0, Metal = 0, HQMetal = 0 } }
                }
            },

            new ()
            {
                PartType = BuildingPartType.FoundationTriangle, PriceList = new Dictionary<MaterialType, PartPrice>
                {
                    { MaterialType.Wood, new PartPrice { Wood = 100, Stone = 0, Metal = 0, HQMetal = 0 } },
                    { MaterialType.Stone, new PartPrice { Wood = 0, Stone = 150, Metal = 0, HQMetal = 0 } },
                    { MaterialType.SheetMetal, new PartPrice { Wood = 0, Stone = 0, Metal = 100, HQMetal = 0 } },
                    { MaterialType.Armor, new PartPrice { Wood = 0, Stone = 0, Metal = 0, HQMetal = 13 } },
                    { MaterialType.Twig, new PartPrice { Wood = 25, Stone = 0, Metal = 0, HQMetal = 0 } }
                }
            },
            new ()
            {
                PartType = BuildingPartType.FoundationSteps, PriceList = new Dictionary<MaterialType, PartPrice>
                {
                    { MaterialType.Wood, new PartPrice { Wood = 100, Stone = 0, Metal = 0, HQMetal = 0 } },
                    { MaterialType.Stone, new PartPrice { Wood = 0, Stone = 150, Metal = 0, HQMetal = 0 } },
                    { MaterialType.SheetMetal, new PartPrice { Wood = 0, Stone = 0, Metal = 200, HQMetal = 0 } },
                    { MaterialType.Armor, new PartPrice { Wood = 0, Stone = 0, Metal = 0, HQMetal = 25 } },
                    { MaterialType.Twig, new PartPrice { Wood = 25, Stone = 0, Metal = 0, HQMetal = 0 } }
                }
            },
            new ()
            {
                PartType = BuildingPartType.Floor, PriceList = new Dictionary<MaterialType, PartPrice>
                {
                    { MaterialType.Wood, new PartPrice { Wood = 100, Stone = 0, Metal = 0, HQMetal = 0 } },
                    { MaterialType.Stone, new PartPrice { Wood = 0, Stone = 150, Metal = 0, HQMetal = 0 } },
                    { MaterialType.SheetMetal, new PartPrice { Wood = 0, Stone = 0, Metal = 100, HQMetal = 0 } },
                    { MaterialType.Armor, new PartPrice { Wood = 0, Stone = 0, Metal = 0, HQMetal = 13 } },
                    { MaterialType.Twig, new PartPrice { Wood = 25, Stone = 0, Metal = 0, HQMetal = 0 } }
                }
            },
            new ()
            {
                PartType = BuildingPartType.FloorTriangle, PriceList = new Dictionary<MaterialType, PartPrice>
                {
                    { MaterialType.Wood, new PartPrice { Wood = 50, Stone = 0, Metal = 0, HQMetal = 0 } },
                    { MaterialType.Stone, new PartPrice { Wood = 0, Stone = 75, Metal = 0, HQMetal = 0 } },
                    { MaterialType.SheetMetal, new PartPrice { Wood = 0, Stone = 0, Metal = 50, HQMetal = 0 } },
                    { MaterialType.Armor, new PartPrice { Wood = 0, Stone = 0, Metal = 0, HQMetal = 7 } },
                    { MaterialType.Twig, new PartPrice { Wood = 13, Stone = 0, Metal = 0, HQMetal = 0 } }
                }
            },
            new ()
            {
                PartType = BuildingPartType.WallLow, PriceList = new Dictionary<MaterialType, PartPrice>
                {
                    { MaterialType.Wood, new PartPrice { Wood = 100, Stone = 0, Metal = 0, HQMetal = 0 } },
                    { MaterialType.Stone, new PartPrice { Wood = 0, Stone = 150, Metal = 0, HQMetal = 0 } },
                    { MaterialType.SheetMetal, new PartPrice { Wood = 0, Stone = 0, Metal = 100, HQMetal = 0 } },
                    { MaterialType.Armor, new PartPrice { Wood = 0, Stone = 0, Metal = 0, HQMetal = 13 } },
                    { MaterialType.Twig, new PartPrice { Wood = 25, Stone = 0, Metal = 0, HQMetal = 0 } }
                }
            },
            new ()
            {
                PartType = BuildingPartType.Doorway, PriceList = new Dictionary<MaterialType, PartPrice>
                {
                    { MaterialType.Wood, new PartPrice { Wood = 140, Stone = 0, Metal = 0, HQMetal = 0 } },
                    { MaterialType.Stone, new PartPrice { Wood = 0, Stone = 210, Metal = 0, HQMetal = 0 } },
                    { MaterialType.SheetMetal, new PartPrice { Wood = 0, Stone = 0, Metal = 140, HQMetal = 0 } },
                    { MaterialType.Armor, new PartPrice { Wood = 0, Stone = 0, Metal = 0, HQMetal = 18 } },
                    { MaterialType.Twig, new PartPrice { Wood = 35, Stone = 0, Metal = 0, HQMetal = 0 } }
                }
            },
            new ()
            {
                PartType = BuildingPartType.Window, PriceList = new Dictionary<MaterialType, PartPrice>
                {
                    { MaterialType.Wood, new PartPrice { Wood = 140, Stone = 0, Metal = 0, HQMetal = 0 } },
                    { MaterialType.Stone, new PartPrice { Wood = 0, Stone = 210, Metal = 0, HQMetal = 0 } },
                    { MaterialType.SheetMetal, new PartPrice { Wood = 0, Stone = 0, Metal = 140, HQMetal = 0 } },
                    { MaterialType.Armor, new PartPrice { Wood = 0, Stone = 0, Metal = 0, HQMetal = 18 } },
                    { MaterialType.Twig, new PartPrice { Wood = 35, Stone = 0, Metal = 0, HQMetal = 0 } }
                }
            },
            new ()
            {
                PartType = BuildingPartType.WallFrame, PriceList = new Dictionary<MaterialType, PartPrice>
                {
                    {
                        MaterialType.Wood,
                        new PartPrice
                        {
                            Wood = 100,
                            Stone = 0,
                            Metal = 0,
                            HQMetal = 0
                        }
                    },
                    {
                        MaterialType.Stone,
                        new PartPrice
                        {
                            Wood = 0,
                            Stone = 150,
                            Metal = 0,
                            HQMetal = 0
                        }
                    },
                    {
                        MaterialType.SheetMetal,
                        new PartPrice
                        {
                            Wood = 0,
                            Stone = 0,
                            Metal = 100,
                            HQMetal = 0
                        }
                    },
                    {
                        MaterialType.Armor,
                        new PartPrice
                        {
                            Wood = 0,
                            Stone = 0,
                            Metal = 0,
                            HQMetal = 13
                        }
                    },
                    {
                        MaterialType.Twig,
                        new PartPrice
                        {
                            Wood = 25,
                            Stone = 0,
                            Metal = 0,
                            HQMetal = 0
                        }
                    }
                }
            },
            new ()
            {
                PartType = BuildingPartType.FLoorFrame, PriceList = new Dictionary<MaterialType, PartPrice>
                {
                    {
                        MaterialType.Wood,
                        new PartPrice
                        {
                            Wood = 100,
                            Stone = 0,
                            Metal = 0,
                            HQMetal = 0
                        }
                    },
                    {
                        MaterialType.Stone,
                        new PartPrice
                        {
                            Wood = 0,
                            Stone = 150,
                            Metal = 0,
                            HQMetal = 0
                        }
                    },
                    {
                        MaterialType.SheetMetal,
                        new PartPrice
                        {
                            Wood = 0,
                            Stone = 0,
                            Metal = 100,
                            HQMetal = 0
                        }
                    },
                    {
                        MaterialType.Armor,
                        new PartPrice
                        {
                            Wood = 0,
                            Stone = 0,
                            Metal = 0,
                            HQMetal = 13
                        }
                    },
                    {
                        MaterialType.Twig,
                        new PartPrice
                        {
                            Wood = 25,
                            Stone = 0,
                            Metal = 0,
                            HQMetal = 0
                        }
                    }
                }
            }
            ,
            new()
            {
                PartType = BuildingPartType.WoodenWindowBars, PriceList =
                    new Dictionary<MaterialType, PartPrice>
                    {
                        {
                            MaterialType.None, new PartPrice
                            {
                                Wood = 50, Stone = 0, Metal = 0, HQMetal = 0
                            }
                        }
                    }
            },
            new()
            {
                PartType = BuildingPartType.MetalWindowBars, PriceList =
                    new Dictionary<MaterialType, PartPrice>
                    {
                        {
                            MaterialType.None, new PartPrice
                            {
                                Metal = 25
                            }
                        }
                    }
            },
            new()
            {
                PartType = BuildingPartType.ReinforcedGlassWindow, PriceList =
                    new Dictionary<MaterialType, PartPrice>
                    {
                        {
                            MaterialType.None, new PartPrice
                            {
                                Metal = 50
                            }
                        }
                    }
            },
            new()
            {
                PartType = BuildingPartType.MetalHorizontalEmbrasure, PriceList =
                    new Dictionary<MaterialType, PartPrice>
                    {
                        {
                            MaterialType.None, new PartPrice
                            {
                                Metal = 100
                            }
                        }
                    }
            },
            new()
            {
                PartType = BuildingPartType.MetalVerticalEmbrasure, PriceList =
                    new Dictionary<MaterialType, PartPrice>
                    {
                        {
                            MaterialType.None, new PartPrice
                            {
                                Metal = 100
                            }
                        }
                    }
            },
            new()
            {
                PartType = BuildingPartType.WoodShutters, PriceList =
                    new Dictionary<MaterialType, PartPrice>
                    {
                        {
                            MaterialType.None, new PartPrice
                            {
                                Wood = 200
                            }
                        }
                    }
            },
            new()
            {
                PartType = BuildingPartType.WoodenDoorCodeLock, PriceList =
                    new Dictionary<MaterialType, PartPrice>
                    {
                        {
                            MaterialType.None, new PartPrice
                            {
                                Wood = 300
                            }
                        }
                    }
            },
            new()
            {
                PartType = BuildingPartType.SheetMetalDoorCodeLock, PriceList =
                    new Dictionary<MaterialType, PartPrice>
                    {
                        {
                            MaterialType.None, new PartPrice
                            {
                                Metal = 150
                            }
                        }
                    }
            },
            new()
            {
                PartType = BuildingPartType.ArmoredDoorCodeLock, PriceList =
                    new Dictionary<MaterialType, PartPrice>
                    {
                        {
                            MaterialType.None, new PartPrice
                            {
                                HQMetal = 20, Gears = 5
                            }
                        }
                    }
            },
            new()
            {
                PartType = BuildingPartType.WoodDoubleDoorCodeLock, PriceList =
                    new Dictionary<MaterialType, PartPrice>
                    {
                        {
                            MaterialType.None, new PartPrice
                            {
                                Wood = 600
                            }
                        }
                    }
            },
            new()
            {
                PartType = BuildingPartType.SheetMetalDoubleDoorCodeLock, PriceList =
                    new Dictionary<MaterialType, PartPrice>
                    {
                        {
                            MaterialType.None, new PartPrice
                            {
                                Metal = 300
                            }
                        }
                    }
            },
            new()
            {
                PartType = BuildingPartType.ArmoredDoubleDoorCodeLock, PriceList =
                    new Dictionary<MaterialType, PartPrice>
                    {
                        {
                            MaterialType.None, new PartPrice
                            {
                                HQMetal = 30, Gears = 5
                            }
                        }
                    }
            },
            new()
            {
                PartType = BuildingPartType.GarageDoor, PriceList =
                    new Dictionary<MaterialType, PartPrice>
                    {
                        {
                            MaterialType.None, new PartPrice
                            {
                                Metal = 300, Gears = 2
                            }
                        }
                    }
            },
            new()
            {
                PartType = BuildingPartType.MetalShopFront, PriceList =
                    new Dictionary<MaterialType, PartPrice>
                    {
                        {
                            MaterialType.None, new PartPrice
                            {
                                Metal = 250
                            }
                        }
                    }
            },
            new()
            {
                PartType = BuildingPartType.PrisonCellGate, PriceList =
                    new Dictionary<MaterialType, PartPrice>
                    {
                        {
                            MaterialType.None, new PartPrice
                            {
                                Metal = 200
                            }
                        }
                    }
            },
            new()
            {
                PartType = BuildingPartType.PrisonCellWall, PriceList =
                    new Dictionary<MaterialType, PartPrice>
                    {
                        {
                            MaterialType.None, new PartPrice
                            {
                                Metal = 200
                            }
                        }
                    }
            },
            new()
            {
                PartType = BuildingPartType.FloorGrill, PriceList =
                    new Dictionary<MaterialType, PartPrice>
                    {
                        {
                            MaterialType.None, new PartPrice
                            {
                                Metal = 75
                            }
                        }
                    }
            },
            new()
            {
                PartType = BuildingPartType.LadderHatch, PriceList =
                    new Dictionary<MaterialType, PartPrice>
                    {
                        {
                            MaterialType.None, new PartPrice
                            {
                                Metal = 300, Gears = 3, Wood = 300, Rope = 3
                            }
                        }
                    }
            },
            new()
            {
                PartType = BuildingPartType.ReinforcedWindowBars, PriceList =
                    new Dictionary<MaterialType, PartPrice>
                    {
                        {
                            MaterialType.None, new PartPrice
                            {
                                HQMetal = 4
                            }
                        }
                    }
            },
            new()
            {
                PartType = BuildingPartType.LargeWoodenBox, PriceList =
                    new Dictionary<MaterialType, PartPrice>
                    {
                        {
                            MaterialType.None, new PartPrice
                            {
                                Wood = 250, Metal = 50
                            }
                        }
                    }
            },
            new()
            {
                PartType = BuildingPartType.WoodenStorageBox, PriceList =
                    new Dictionary<MaterialType, PartPrice>
                    {
                        {
                            MaterialType.None, new PartPrice
                            {
                                Wood = 100
                            }
                        }
                    }
            },
            new()
            {
                PartType = BuildingPartType.Furnace, PriceList =
                    new Dictionary<MaterialType, PartPrice>
                    {
                        {
                            MaterialType.None, new PartPrice
                            {
                                Stone = 200, Wood = 100, LowGradeFuel = 50
                            }
                        }
                    }
            },
            new()
            {
                PartType = BuildingPartType.ToolCupboard, PriceList =
                    new Dictionary<MaterialType, PartPrice>
                    {
                        {
                            MaterialType.None, new PartPrice
                            {
                                Wood = 1000
                            }
                        }
                    }
            },
            new()
            {
                PartType = BuildingPartType.SleepingBag, PriceList =
                    new Dictionary<MaterialType, PartPrice>
                    {
                        {
                            MaterialType.None, new PartPrice
                            {
                                Cloth = 30
                            }
                        }
                    }
            },
            new()
            {
                PartType = BuildingPartType.CampFire, PriceList =
                    new Dictionary<MaterialType, PartPrice>
                    {
                        {
                            MaterialType.None, new PartPrice
                            {
                                Wood = 100
                            }
                        }
                    }
            },
            new()
            {
                PartType = BuildingPartType.SalvagedShelves, PriceList =
                    new Dictionary<MaterialType, PartPrice>
                    {
                        {
                            MaterialType.None, new PartPrice { Metal = 50 }
                        }
                    }
            },
            new()
            {
                PartType = BuildingPartType.ShotgunTrap, PriceList =
                    new Dictionary<MaterialType, PartPrice>
                    {
                        {
                            MaterialType.None, new PartPrice
                                { Wood = 500, Metal = 250, Gears = 2, Rope = 2 }
                        }
                    }
            },
            new()
            {
                PartType = BuildingPartType.SnapTrap, PriceList =
                    new Dictionary<MaterialType, PartPrice>
                    {
                        {
                            MaterialType.None, new PartPrice
                            {
                                Metal = 50, Gears = 1
                            }
                        }
                    }
            },
            new()
            {
                PartType = BuildingPartType.FloorSpikes, PriceList =
                    new Dictionary<MaterialType, PartPrice>
                    {
                        {
                            MaterialType.None, new PartPrice
                            {
                                Wood = 300
                            }
                        }
                    }
            },
            new()
            {
                PartType = BuildingPartType.LandMine, PriceList =
                    new Dictionary<MaterialType, PartPrice>
                    {
                        {
                            MaterialType.None, new PartPrice
                            {
                                Metal = 50, Sulfur = 200, Charcoal = 300
                            }
                        }
                    }
            },
            new()
            {
                PartType = BuildingPartType.FlameTurret, PriceList =
                    new Dictionary<MaterialType, PartPrice>
                    {
                        {
                            MaterialType.None, new PartPrice
                            {
                                HQMetal = 10, MetalPipe = 2, EmptyPropaneTank = 5, Gears = 3
                            }
                        }
                    }
            },
            new()
            {
                PartType = BuildingPartType.AutoTurret, PriceList =
                    new Dictionary<MaterialType, PartPrice>
                    {
                        {
                            MaterialType.None, new PartPrice
                            {
                                HQMetal = 40, CCTVCamera = 1, TargetingComputer = 1
                            }
                        }
                    }
            },
            new()
            {
                PartType = BuildingPartType.WoodenLadder, PriceList =
                    new Dictionary<MaterialType, PartPrice>
                    {
                        {
                            MaterialType.None, new PartPrice
                            {
                                Wood = 300, Rope = 3
                            }
                        }
                    }
            },
            new()
            {
                PartType = BuildingPartType.ResearchTable, PriceList =
                    new Dictionary<MaterialType, PartPrice>
                    {
                        {
                            MaterialType.None, new PartPrice
                            {
                                Metal = 200, Scrap = 75
                            }
                        }
                    }
            },
            new()
            {
                PartType = BuildingPartType.WorkBench1, PriceList =
                    new Dictionary<MaterialType, PartPrice>
                    {
                        {
                            MaterialType.None, new PartPrice
                            {
                                Wood = 500, Metal = 100, Scrap = 50
                            }
                        }
                    }
            }
        };
    }

    /// <summary>
    /// Looks up one price for a part in a given material. For example, this[Wall, Stone] finds the
    /// Wall entry, sees that its PriceList has a Stone key, and returns the PartPrice with Stone
    /// 300. Deployables are keyed only under MaterialType.None, so this[Furnace, Wood] finds no
    /// entry and falls through to the zero price; only this[Furnace, None] returns Stone 200, Wood
    /// 100 and LowGradeFuel 50. The same pattern runs the other way: structural parts have no None
    /// key, so this[Wall, None] also returns zeros instead of a Wall price.
    /// </summary>
    public PartPrice this[BuildingPartType partType, MaterialType materialType]
    {
        // The indexer is read-only and has no setter. Prices can change only through the PriceDb
        // list or the objects it holds. On a hit, the getter returns the PartPrice object stored
        // in the dictionary itself, not a value built for this call. The fallback is the only path
        // that builds a new PartPrice, and it does so on every miss. Each lookup walks the list
        // from the start, so its cost grows with the number of entries placed before the requested
        // part. It also grows on a miss, because a miss checks every entry.
        get
        {
            // Writes the requested part and material to the Unity console on every call, whether
            // or not the lookup succeeds. A hit and a miss therefore leave the same log line, and
            // the log alone cannot tell which one happened. Any code that reads prices repeatedly,
            // for example once per frame or once per listed part, adds one log entry per read.
            // Removing or moving this line does not change the returned price.
            UnityEngine.Debug.Log($"{partType}, {materialType}");

            // The predicate checks two things together: that the PartType matches and that the
            // entry's PriceList has a key for the requested material. An entry whose PartType
            // matches but which lacks that material is skipped, and the search goes on to later
            // entries. If there is no match, FirstOrDefault returns null and the method falls
            // through to the zero price. It never throws for an unknown part type or material. The
            // predicate reads x.PriceList on every entry it visits before the match, so a list
            // entry whose PriceList is null would stop the scan with an exception.
            var part = PriceDb.FirstOrDefault(x => x.PartType == partType && x.PriceList.ContainsKey(materialType));

            // A non-null part means the predicate already confirmed that materialType is a key in
            // its PriceList, so the dictionary indexer below cannot raise KeyNotFoundException.
            // The ContainsKey check inside the predicate is what makes this direct index read
            // possible. If that check were dropped from the search, a call such as this[Furnace,
            // Wood] would find the Furnace entry and then throw here. The stored PartPrice is
            // returned as is, holding only the resource amounts that the constructor wrote for
            // that pair.
            if (part != null)
                return part.PriceList[materialType];

            // The zero-cost result covers every unmatched pair: a part type with no entry, or a
            // material the part does not list, including None on a structural part or a tier on a
            // deployable. Callers get an object instead of null. That means a miss is
            // indistinguishable from a part that genuinely costs nothing in Wood, Stone, Metal and
            // HQMetal. The initializer sets only those four fields to zero. Gears, Rope, Scrap and
            // the other resources stay at whatever PartPrice gives them when they are not
            // assigned.
            return new PartPrice
            {
                Wood = 0,
                Stone = 0,
                Metal = 0,
                HQMetal = 0,
            };
        }
    }

}
