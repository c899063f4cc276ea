/*
 * Checks CommandManager's undo history and the price arithmetic of PriceDatabase and PartPrice
 * directly, with no menus or scene.
 */
using System.Collections.Generic;
using Xunit;

public class RulesTests
{
    /// <summary>
    /// Logs each Redo and Undo by name into a shared list, so the order in which CommandManager
    /// calls them can be asserted.
    /// </summary>
    class Recorded : ICommand
    {
        public readonly List<string> log;
        readonly string name;
        public Recorded(List<string> log, string name) { this.log = log; this.name = name; }
        public void Redo() => log.Add("redo " + name);
        public void Undo() => log.Add("undo " + name);
    }

    [Fact]
    public void HistoryMovesBothWaysAndANewCommandCutsTheRedoTail()
    {
        // CommandManager keeps static state across tests, so it is emptied first.
        CommandManager.Clear();
        var log = new List<string>();
        Assert.False(CommandManager.CanUndo());
        Assert.False(CommandManager.CanRedo());
        CommandManager.RegisterCommand(new Recorded(log, "a"));
        CommandManager.RegisterCommand(new Recorded(log, "b"));
        CommandManager.Undo();
        CommandManager.Undo();
        Assert.False(CommandManager.CanUndo());
        CommandManager.Redo();
        Assert.True(CommandManager.CanRedo());
        // After undo b, undo a and redo a, b sits in the redo tail; registering c drops it,
        // leaving a and c, which the count of two confirms.
        CommandManager.RegisterCommand(new Recorded(log, "c"));
        Assert.False(CommandManager.CanRedo());
        CommandManager.Undo();
        Assert.Equal(new[] { "undo b", "undo a", "redo a", "undo c" }, log);
        Assert.Equal(2, CommandManager.commands.Count);
    }

    [Fact]
    public void PricesAreLookedUpByTierOrUnderNoneAndAMissCostsNothing()
    {
        var db = new PriceDatabase();
        Assert.Equal(300, db[BuildingPartType.Foundation, MaterialType.Stone].Stone);
        Assert.Equal(13, db[BuildingPartType.FloorTriangle, MaterialType.Twig].Wood);
        Assert.Equal(100, db[BuildingPartType.WoodenStorageBox, MaterialType.None].Wood);
        // WoodenStorageBox is priced under None only, so asking under Wood misses and yields an
        // all-zero price rather than an error.
        var miss = db[BuildingPartType.WoodenStorageBox, MaterialType.Wood];
        Assert.Equal(0, miss.Wood + miss.Stone + miss.Metal + miss.HQMetal + miss.Scrap);
    }

    [Fact]
    public void PricesAddEveryResourceButScaleOnlyTheFourMaterials()
    {
        var a = new PartPrice { Wood = 10, Gears = 2, Scrap = 1 };
        var b = new PartPrice { Wood = 5, Gears = 1, HQMetal = 3 };
        var sum = a + b;
        Assert.Equal((15f, 3f, 1f, 3f), (sum.Wood, sum.Gears, sum.Scrap, sum.HQMetal));
        Assert.Equal(10, a.Wood);
        var half = sum * 0.5f;
        // From the sum 15, 3, 1, 3: Wood and HQMetal halve to 7.5 and 1.5, while Gears 3 and Scrap
        // 1 come out as 0 instead of being scaled.
        Assert.Equal((7.5f, 1.5f, 0f, 0f), (half.Wood, half.HQMetal, half.Gears, half.Scrap));
    }
}
