using System;

// The host's part, in Unity's place: loads the placeholder scene and reads typed lines.
Console.WriteLine("Centrifugal pump training, placeholder scene loaded. Commands: see README.md.");
new CommandReader(Console.In, Console.Out).Run();
