using System;
using System.IO;
using Xunit;

// The scene and the player loop are one per process, as in Unity: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Session
{
    // Starts the program on the placeholder scene, lets setup change it, then types the lines.
    public static string Run(Action setup, params string[] lines)
    {
        var output = new StringWriter();
        var reader = new CommandReader(new StringReader(string.Join("\n", lines)), output);
        setup?.Invoke();
        reader.Run();
        return "\n" + output.ToString().Replace("\r", "");
    }

    public static string Run(params string[] lines)
    {
        return Run(null, lines);
    }

    // Each fragment appears in the output after the one before it.
    public static void InOrder(string output, params string[] fragments)
    {
        int at = 0;
        foreach (string fragment in fragments)
        {
            int found = output.IndexOf(fragment, at, StringComparison.Ordinal);
            Assert.True(found >= 0, "missing after position " + at + ": " + fragment + "\n" + output);
            at = found + fragment.Length;
        }
    }
}
