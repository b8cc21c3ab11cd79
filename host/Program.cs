using System;

// Entry: builds the first scene (default Splash), then runs one Host command per standard-input line.
Host.Start(args.Length > 0 ? args[0] : "Splash");
string line;
while ((line = Console.ReadLine()) != null)
{
    line = line.Trim();
    if (line.Length == 0) continue;
    Console.WriteLine("> " + line);
    var output = Host.Run(line);
    if (!string.IsNullOrEmpty(output)) Console.WriteLine(output);
    if (line == "quit") break;
}
