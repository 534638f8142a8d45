// The start: builds the scene, plays the loading page and runs the commands of standard input.
// dotnet run --project example [-- --save DIR] [--seed N] [--android]
using System;
using System.IO;

public static class Program
{
    public static void Main(string[] args)
    {
        string save = Path.Combine(Environment.CurrentDirectory, "save");
        int seed = 0;
        bool android = false;
        for (int i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                case "--save":
                    save = Path.GetFullPath(args[++i]);
                    break;
                case "--seed":
                    seed = int.Parse(args[++i]);
                    break;
                case "--android":
                    android = true;
                    break;
            }
        }
        var scene = Scene.Build(save, seed, android);
        scene.Wait(2.1f);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.Write(scene.Run(line));
        }
    }
}
