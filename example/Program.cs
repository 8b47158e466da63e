// The game's start: builds the scene, runs it while it loads, then plays the commands read from standard
// input (tap, click NAME [N], wait S, screen, background, foreground, quit) until the input ends.
public static class Program
{
    public static void Main()
    {
        Scene.Build();
        UnityEngine.Host.Run(0.5f);
        string line;
        while ((line = System.Console.ReadLine()) != null && Scene.Do(line)) { }
    }
}
