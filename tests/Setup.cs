using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Setup
{
    /// <summary>Settings, saves and the log go to a fresh per-user folder for each test run.</summary>
    [ModuleInitializer]
    internal static void UseTemporaryUserFolder()
    {
        var folder = Path.Combine(Path.GetTempPath(), "planner-tests-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder);
    }

    /// <summary>The history is static, as in the game; each test starts it empty.</summary>
    public static void ClearHistory()
    {
        CommandManager.commands.Clear();
        typeof(CommandManager).GetField("activeCommandIndex", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, -1);
    }
}
