/*
 * Holds resource costs for building parts and lets them be combined. PartPrice keeps one float
 * amount per resource; + adds two prices field by field and * scales a price by a factor.
 * BuildingPartPrice maps each material of one part type to its PartPrice.
 */
using System.Collections.Generic;

public class BuildingPartPrice
{
    public BuildingPartType PartType { get; set; }
    /// <summary>
    /// Keyed by MaterialType, so each material has at most one price for this part type.
    /// </summary>
    public Dictionary<MaterialType, PartPrice> PriceList { get; set; }
}

public class PartPrice
{
    public float Wood { get; set; }
    public float Stone { get; set; }
    public float Metal { get; set; }
    public float HQMetal { get; set; }
    public float Gears { get; set; }
    public float Rope { get; set; }
    public float LowGradeFuel { get; set; }
    public float Cloth { get; set; }
    public float Sulfur { get; set; }
    public float Charcoal { get; set; }
    public float MetalPipe { get; set; }
    public float EmptyPropaneTank { get; set; }
    public float CCTVCamera { get; set; }
    public float TargetingComputer { get; set; }
    public float Scrap { get; set; }

    /// <summary>
    /// Returns a new PartPrice and leaves both operands unchanged; for example Wood 200 plus Wood
    /// 50 gives Wood 250. A null operand throws NullReferenceException.
    /// </summary>
    public static PartPrice operator +(PartPrice p1, PartPrice p2)
    {
        return new PartPrice()
        {
            Wood = p1.Wood + p2.Wood,
            Stone = p1.Stone + p2.Stone,
            Metal = p1.Metal + p2.Metal,
            HQMetal = p1.HQMetal + p2.HQMetal,
            Gears = p1.Gears + p2.Gears,
            Rope = p1.Rope + p2.Rope,
            LowGradeFuel = p1.LowGradeFuel + p2.LowGradeFuel,
            Cloth = p1.Cloth + p2.Cloth,
            Sulfur = p1.Sulfur + p2.Sulfur,
            Charcoal = p1.Charcoal + p2.Charcoal,
            MetalPipe = p1.MetalPipe + p2.MetalPipe,
            EmptyPropaneTank = p1.EmptyPropaneTank + p2.EmptyPropaneTank,
            CCTVCamera = p1.CCTVCamera + p2.CCTVCamera,
            TargetingComputer = p1.TargetingComputer + p2.TargetingComputer,
            Scrap = p1.Scrap + p2.Scrap
        };
    }

    /// <summary>
    /// Multiplies Wood, Stone, Metal and HQMetal by v in a new PartPrice; for example Stone 300
    /// times 0.5 gives Stone 150.
    /// </summary>
    public static PartPrice operator *(PartPrice p1, float v)
    {
        return new PartPrice()
        {
            Wood = p1.Wood * v,
            Stone = p1.Stone * v,
            Metal = p1.Metal * v,
            HQMetal = p1.HQMetal * v,
        };
    }
}
