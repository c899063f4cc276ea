using System.Collections.Generic;

/// <summary>
/// activeCommandIndex is the last applied command, and -1 means none. Example: 5 commands at index
/// 2 means undo targets 2 and redo targets 3.
/// </summary>
public static class CommandManager
{
    //list of all commands in the game
    public static List<ICommand> commands = new List<ICommand>();
    private static int activeCommandIndex = -1;

    /// <summary>
    /// A new command discards the redo tail. Example: 5 commands at index 2 removes entries 3 and
    /// 4, adds the new one, and leaves index 3.
    /// </summary>
    public static void RegisterCommand(ICommand command)
    {
        if (commands.Count - 1 > activeCommandIndex)
            commands.RemoveRange(activeCommandIndex + 1, commands.Count - (activeCommandIndex + 1));

        commands.Add(command);

        activeCommandIndex++;
    }

    public static void Undo()
    {
        // Runs the command and then decrements. Callers must check CanUndo first or the index goes
        // out of range.
        commands[activeCommandIndex--].Undo();
    }

    public static void Redo()
    {
        // Increments and then runs. Callers must check CanRedo first.
        commands[++activeCommandIndex].Redo();
    }

    /// <summary>
    /// Empties the history; each game starts with nothing to undo or redo.
    /// </summary>
    public static void Clear()
    {
        commands.Clear();
        activeCommandIndex = -1;
    }

    public static bool CanUndo()
    {
        return activeCommandIndex > -1;
    }

    public static bool CanRedo()
    {
        return commands.Count - 1 > activeCommandIndex;
    }
}
