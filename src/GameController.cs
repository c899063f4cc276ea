/*
 * Holds the editor's shared state: the part type being placed and its ghost object, the selected
 * parts, the current material and the view mode. Awake publishes the instance for GetInstance,
 * clears CommandManager and reads saved preferences. Placing, deleting and selecting go through
 * here, with build and destroy actions registered as commands. Every building-wide query (floors,
 * prices, views) walks the BuildingPart components under buildingGo, inactive ones included.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using System;

public class GameController : MonoBehaviour
{
    [SerializeField]
    private static GameController instance;
    [SerializeField]
    public GameObject[] prefabBank;
    [SerializeField]
    public MaterialChanger materialChanger;
    [SerializeField]
    GameObject buildingGo;
    PriceDatabase priceDb;
    [SerializeField]
    private GameObject destroyEffect;
    [SerializeField]
    private GameObject fpsCounter;
    [SerializeField]
    private InstructionController instructionController;

    public List<BuildingPartItem> ActiveTCs = new List<BuildingPartItem>();

    [SerializeField]
    public BuildingPartType? ActivePart { get; set; }
    [SerializeField]
    public GameObject ActivePartGo { get; set; }
    [SerializeField]
    public MaterialType ActiveMaterialType { get; set; }
    public bool StabilityOn { get; set; }
    public bool transparentView = false;
    public List<BuildingPart> selection = new List<BuildingPart>();
    public bool SolidView = true;

    void Awake()
    {
        ActiveMaterialType = MaterialType.Stone;
        instance = this;
        CommandManager.Clear();
        MaxFloor = 0;
        priceDb = new PriceDatabase();
        // A missing key defaults to stability on and the FPS counter off.
        StabilityOn = PlayerPrefs.GetInt("StabilityOn", 1) == 1;
        bool fpsOn = PlayerPrefs.GetInt("FpsOn", 0) == 1;
        if (fpsCounter != null)
        {
            fpsCounter.SetActive(fpsOn);
        }
        // The key's absence marks a first run; writing it means the instructions open
        // automatically only once.
        bool firstRun = !PlayerPrefs.HasKey("FirstRun");
        if (firstRun)
        {
            instructionController.ShowInstructions();
            PlayerPrefs.SetInt("FirstRun", 0);
        }
    }

    public void ShowHelp()
    {
        instructionController.ShowInstructions();
    }

    public static GameController GetInstance()
    {
        return instance;
    }

    public void SetActivePart(BuildingPartType part)
    {
        this.ActivePart = part;
        if (this.ActivePartGo != null)
        {
            Destroy(this.ActivePartGo);
        }
    }

    /// <summary>
    /// Toggles membership, so choosing a part twice deselects it; any pending ghost is discarded
    /// first.
    /// </summary>
    public void SelectBuildingPart(BuildingPart part)
    {
        if (ActivePartGo != null)
        {
            Destroy(ActivePartGo);
        }
        if (selection.Contains(part))
        {
            selection.Remove(part);
            part.Deselect();
        }
        else
        {
            selection.Add(part);
            part.Select();
        }
    }

    public void PlantActiveGo()
    {
        if (ActivePartGo == null)
        {
            return;
        }
        BuildingPart buildingPart = ActivePartGo.GetComponent<BuildingPart>();
        buildingPart.Plant(true);
        // The reference is cleared before the BeingDestroyed check, so a part that plants into
        // destruction is dropped without a BuildCommand.
        ActivePartGo = null;
        if (buildingPart.BeingDestroyed)
        {
            return;
        }
        BuildCommand command = new BuildCommand(buildingPart);
        CommandManager.RegisterCommand(command);
        if (!SolidView)
        {
            buildingPart.SetStabilityColor();
        }
    }

    public void ConfirmSelection()
    {
        // Recolouring happens only on confirm, and only for parts that allow a material change;
        // selecting alone never changes a part's material.
        selection.ForEach(x => { if (x.AllowMaterialChange) x.materialType = ActiveMaterialType; x.Deselect(); });
        selection.Clear();
    }

    public void ClearSelection()
    {
        selection.ForEach(x => x.Deselect());
        selection.Clear();
    }

    public void DeleteSelection()
    {
        // The command is registered before the deletes so that each part's Delete receives the
        // same command instance.
        DestroyCommand command = new DestroyCommand(selection);
        CommandManager.RegisterCommand(command);
        selection.ForEach(x => x.Delete(command));
        selection.Clear();
    }

    public int MaxFloor { get; set; }

    public void RecalculateMaxFloor()
    {
        var parts = GetAllBuildingParts();
        // With no parts MaxFloor keeps its previous value.
        if (!parts.Any())
        {
            return;
        }
        this.MaxFloor = parts.Max(x => x.floor);
    }

    public void RenderFloor(int floor)
    {
        GetAllBuildingParts().ForEach(x =>
        {

            // A floor below zero or above MaxFloor shows everything; otherwise parts above it are
            // hidden. With MaxFloor 3 and floor 1, floors 0 and 1 show and 2 and 3 hide. Hidden
            // parts stay reachable because GetAllBuildingParts includes inactive objects.
            if (floor < 0 || floor > MaxFloor || x.floor <= floor)
            {
                x.gameObject.SetActive(true);
            }
            else
            {
                x.gameObject.SetActive(false);
            }
        });
    }

    internal BuildingPart SpawnGhost(Vector3 pos)
    {
        if (selection.Any())
        {
            ClearSelection();
        }
        // ActivePart must have a value, since casting a null nullable throws; the enum value is
        // the prefab's index. The ghost gets no parent, and is then lifted by its part's OffsetY.
        GameObject newGo = Instantiate(prefabBank[(int)ActivePart],pos, Quaternion.identity);
        newGo.transform.position = new Vector3(pos.x, pos.y + newGo.GetComponent<BuildingPart>().OffsetY, pos.z);
        this.ActivePartGo = newGo;
        var part = newGo.GetComponent<BuildingPart>();
        part.SetGhostMaterial();
        return part;
    }

    public BuildingPart InstantiateBuildingPart(BuildingPartType type, Vector3 position, Quaternion rotation)
    {
        if (selection.Any())
        {
            ClearSelection();
        }
        // Unlike SpawnGhost, the new part is parented under the object named "Building".
        var go = GetInstance().prefabBank[(int)type];
        GameObject parent = GameObject.Find("Building");
        var newPart = Instantiate(go, position, rotation, parent.transform).GetComponent<BuildingPart>();
        return newPart;
    }

    public void SetSolidView()
    {
        GetAllBuildingParts().ToList().ForEach(x => x.SetSolidMaterial());
        SolidView = true;
    }

    public void SetStabilityView()
    {
        SolidView = false;
        GetAllBuildingParts().ForEach(x => x.SetStabilityColor());
    }

    public List<BuildingPart> GetAllBuildingParts()
    {
        return this.buildingGo.GetComponentsInChildren<BuildingPart>(true).ToList();
    }

    public PartPrice CalculatePrice()
    {
        List<BuildingPart> parts = GetAllBuildingParts();
        // Grouping on a constant gathers every price into one group, so the Select yields a single
        // summed PartPrice; an empty building yields no group and SingleOrDefault returns null.
        PartPrice materialPrice = parts.Select(x => priceDb[x.PartType, x.materialType]).GroupBy(x => 1)
            .Select(x => new PartPrice
            {
                Wood = x.Sum(y => y.Wood),
                Stone = x.Sum(y => y.Stone),
                Metal = x.Sum(y => y.Metal),
                HQMetal = x.Sum(y => y.HQMetal),
                Cloth = x.Sum(y => y.Cloth),
                Gears = x.Sum(y => y.Gears),
                LowGradeFuel = x.Sum(y => y.LowGradeFuel),
                Rope = x.Sum(y => y.Rope),
                Sulfur = x.Sum(y => y.Sulfur),
                Charcoal = x.Sum(y => y.Charcoal),
                EmptyPropaneTank = x.Sum(y => y.EmptyPropaneTank),
                MetalPipe = x.Sum(y => y.MetalPipe),
                CCTVCamera = x.Sum(y => y.CCTVCamera),
                TargetingComputer = x.Sum(y => y.TargetingComputer),
                Scrap = x.Sum(y => y.Scrap)
            }).SingleOrDefault();
        if (materialPrice == null)
        {
            materialPrice = new PartPrice { Wood = 0, Stone = 0, Metal = 0, HQMetal = 0 };
        }
        // Each part is also charged the wood of its twig version; only Wood is carried over from
        // that price.
        PartPrice twigPrice = GetAllBuildingParts().Select(x => priceDb[x.PartType, MaterialType.Twig]).GroupBy(x => 1)
            .Select(x => new PartPrice
            {
                Wood = x.Sum(y => y.Wood),
                Stone = 0,
                Metal = 0,
                HQMetal = 0
            }).SingleOrDefault();
        if (twigPrice == null)
        {
            twigPrice = new PartPrice { Wood = 0, Stone = 0, Metal = 0, HQMetal = 0 };
        }
        PartPrice codelockPrice = new PartPrice
        {
            Metal = parts.Where(x => x.HasCodelock && x.IsCodeLockActive).Select(x => 100).Sum()
        };
        return materialPrice + twigPrice + codelockPrice;
    }

    public PartPrice CalculateUpkeepPrice()
    {
        // Only types ordered before ROADTILE count toward upkeep.
        List<BuildingPart> parts = GetAllBuildingParts().Where(x => x.PartType < BuildingPartType.ROADTILE).ToList();
        int divisor = parts.Count > 0 ? parts.Count : 1;
        PartPrice sum = parts.Select(x => priceDb[x.PartType, x.materialType]).GroupBy(x => 1)
            .Select(x => new PartPrice
            {
                Wood = x.Sum(y => y.Wood),
                Stone = x.Sum(y => y.Stone),
                Metal = x.Sum(y => y.Metal),
                HQMetal = x.Sum(y => y.HQMetal)
            }).SingleOrDefault();
        if (sum == null)
        {
            sum = new PartPrice { Wood = 0, Stone = 0, Metal = 0, HQMetal = 0 };
        }
        // baseUpkeep is the average cost per part, then weighted by tier: the first 15 parts at
        // 0.1, parts 16 to 50 at 0.15, 51 to 125 at 0.2 and beyond that 0.33. With 20 parts:
        // base*15*0.1 + base*5*0.15 = base*2.25. With no parts the sum is zero, so the result is
        // zero.
        var baseUpkeep = sum * (1f / divisor);
        PartPrice outUpkeep = null;
        if (divisor < 16)
        {
            outUpkeep = baseUpkeep * divisor * 0.1f;
        }
        else
        {
            outUpkeep = baseUpkeep * 15 * 0.1f;
            if (divisor < 51)
            {
                outUpkeep += baseUpkeep * (divisor - 15) * 0.15f;
            }
            else
            {
                outUpkeep += baseUpkeep * 35 * 0.15f;
                if (divisor < 126)
                {
                    outUpkeep += baseUpkeep * (divisor - 50) * 0.2f;
                }
                else
                {
                    outUpkeep += baseUpkeep * 75 * 0.2f;
                    outUpkeep += baseUpkeep * (divisor - 125) * 0.33f;
                }
            }
        }
        return outUpkeep;
    }

    public void AddCodelockToSelection()
    {
        // ToList materialises the filtered parts before ForEach runs on them.
        selection.Where(x => x.HasCodelock).ToList().ForEach(x => x.AddCodelock());
    }

    public void RemoveCodelockFromSelection()
    {
        selection.Where(x => x.HasCodelock).ToList().ForEach(x => x.RemoveCodelock());
    }

    public void AddCodelockToActiveGo()
    {
        // Assumes a ghost exists; there is no null check on ActivePartGo.
        ActivePartGo.GetComponent<BuildingPart>().AddCodelock();
    }

    public void RemoveCodelockFromActiveGo()
    {
        ActivePartGo.GetComponent<BuildingPart>().RemoveCodelock();
    }

    public void SpawnDestroyEffect(Vector3 position)
    {
        Debug.Log($"Spawn destroy effect at pos: {position}");
        Instantiate(destroyEffect, position, Quaternion.identity);
    }

    public void SetTransparentView()
    {
        ClearSelection();
        transparentView = true;
        // Selection is cleared first, and only types ordered before TESLACOIL switch to the
        // transparent look.
        List<BuildingPart> buildingParts = GetAllBuildingParts().Where(x => x.PartType < BuildingPartType.TESLACOIL).ToList();
        buildingParts.ForEach(x => x.SetTransparentView());
    }

    public void SetNormalView()
    {
        transparentView = false;
        List<BuildingPart> buildingParts = GetAllBuildingParts().Where(x => x.PartType < BuildingPartType.TESLACOIL).ToList();
        buildingParts.ForEach(x => x.SetNormalView());
        // Returning to the normal view would lose stability colouring, so it is reapplied while
        // that view is active.
        if (!SolidView)
        {
            SetStabilityView();
        }
    }
}
