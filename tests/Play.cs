using System.Linq;
using UnityEngine;

/// <summary>Runs input lines through the example's scenes, as a player would.</summary>
static class Play
{
    public static Game Input(this Game game, params string[] lines)
    {
        foreach (string line in lines)
            game.Run(line);
        return game;
    }

    public static Game Lobby(params string[] lines) { return Game.Load("lobby").Input(lines); }

    /// <summary>Pads 0 and 1 join and ready up; the battle has started.</summary>
    public static Game Battle(params string[] lines)
    {
        return Lobby("0 A", "1 A", "wait 0.1", "0 Start", "1 Start", "wait 0.1", "0", "1").Input(lines);
    }

    public static RobotClass Bot(this Game game, int id) { return game.Robots.Single(r => r.PlayerID == id); }

    public static int Count(string name) { return EngineHost.SceneObjects.Count(go => go.name == name); }
}
