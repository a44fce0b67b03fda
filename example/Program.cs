// The start: plays the engine's part. It builds the scene that the engine would load (scenes are
// not written), reads pad input from standard input, runs frames and prints what happened.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using XInputDotNetPure;

public static class Program
{
    /// <summary>Arguments: the scene (lobby, quick or wheel), then for quick the joystick names.</summary>
    public static void Main(string[] args)
    {
        Game game = Game.Load(args.Length > 0 ? args[0] : "lobby", args.Skip(1).ToArray());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string output = game.Run(line);
            if (output != null)
                Console.WriteLine(output);
        }
    }
}

public class Game
{
    public LobbyScript Lobby;
    public ManagerScriptV2 Manager;
    public CameraDrag Follow;
    public ExampleWheelController Wheel;
    public readonly Dictionary<int, VirtualPad> Pads = new Dictionary<int, VirtualPad>();
    readonly HashSet<DamageClass> spentBullets = new HashSet<DamageClass>();

    public IEnumerable<RobotClass> Robots
    {
        get { return EngineHost.SceneObjects.Select(go => go.GetComponent<RobotClass>()).Where(r => r != null); }
    }

    public static Game Load(string scene, params string[] joystickNames)
    {
        EngineHost.Reset();
        GamePad.UnplugAll();
        // The game's scenes are number 1; scene 0 is the one a finished match goes back to.
        SceneManager.LoadScene(1);
        var game = new Game();
        if (scene == "wheel")
        {
            var vectors = new GameObject("MotionVectors", typeof(Renderer));
            vectors.GetComponent<Renderer>().material = new MaterialFactory().Get("Hidden/Internal-MotionVectors");
            game.Wheel = new GameObject("Wheel", typeof(Rigidbody), typeof(ExampleWheelController)).GetComponent<ExampleWheelController>();
            vectors.transform.SetParent(game.Wheel.transform);
            game.Wheel.acceleration = 10;
            game.Wheel.motionVectorRenderer = vectors.GetComponent<Renderer>();
        }
        else if (scene == "quick")
        {
            EngineHost.JoystickNames = joystickNames;
            var starter = new GameObject("Starter", typeof(Start_Game)).GetComponent<Start_Game>();
            starter.tempPrefab = Resources.Load<GameObject>("Skele/RobotRig");
            starter.startPositions = StartPositions();
        }
        else
        {
            var ui = new GameObject("LobbyUI", typeof(RectTransform));
            var panel = Child("Panel", ui, typeof(RectTransform));
            var customization = Child("Customization", ui, typeof(RectTransform), typeof(CustomScript));
            customization.SetActive(false);
            game.Lobby = Child("Lobby", panel, typeof(LobbyScript)).GetComponent<LobbyScript>();
            game.Lobby.playerBots = new List<RobotClass>();
            game.Lobby.startPositions = StartPositions();
            Serialize(game.Lobby, "customization", customization.GetComponent<CustomScript>());

            game.Manager = new GameObject("Manager", typeof(ManagerScriptV2)).GetComponent<ManagerScriptV2>();
            game.Manager.timer = Child("Timer", new GameObject("BattleUI", typeof(RectTransform)), typeof(RectTransform), typeof(Text)).GetComponent<Text>();
            game.Manager.defeatImg = new Sprite { name = "Defeat" };
            game.Manager.victoryImg = new Sprite { name = "Victory" };
        }
        return game;
    }

    static GameObject Child(string name, GameObject parent, params Type[] components)
    {
        var child = new GameObject(name, components);
        child.transform.SetParent(parent.transform);
        return child;
    }

    /// <summary>Sets a serialized field as the scene file would, private or not.</summary>
    static void Serialize(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    /// <summary>Four corners of a 20 by 20 square, each facing its centre.</summary>
    static List<GameObject> StartPositions()
    {
        var positions = new List<GameObject>();
        for (int i = 0; i < 4; i++)
        {
            var start = new GameObject("Start" + i);
            start.transform.position = new Vector3(i % 2 == 0 ? -10 : 10, 0, i < 2 ? 10 : -10);
            start.transform.rotation = Quaternion.LookRotation(-start.transform.position);
            positions.Add(start);
        }
        return positions;
    }

    /// <summary>
    /// One input line: "N items…" sets what pad N holds (A B X Y Start Back LB RB LT RT, LX=0.8…),
    /// "keys K…" the keys held, "hit P Q PART" a contact of robot P's newest active bullet or hitbox
    /// with robot Q's part, "wait S" runs S seconds of frames and returns the report.
    /// </summary>
    public string Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
            return null;
        if (int.TryParse(words[0], out int pad))
        {
            if (!Pads.ContainsKey(pad))
                Pads[pad] = GamePad.PlugIn((PlayerIndex)pad);
            Pads[pad].Hold(words.Skip(1).ToArray());
            return null;
        }
        switch (words[0])
        {
            case "keys":
                EngineHost.HeldKeys.Clear();
                EngineHost.HeldKeys.UnionWith(words.Skip(1).Select(Enum.Parse<KeyCode>));
                return null;
            case "hit":
                return Contact(int.Parse(words[1]), int.Parse(words[2]), Enum.Parse<RobotClass.PartType>(words[3]));
            case "wait":
                for (int frames = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / Time.deltaTime); frames > 0; frames--)
                {
                    EngineHost.RunFrame();
                    if (Lobby != null && !Follow && Lobby.playerBots.Count > 0)
                    {
                        Follow = new GameObject("FollowCamera", typeof(Camera), typeof(CameraDrag)).GetComponent<CameraDrag>();
                        Follow.followTarget = Lobby.playerBots[0].gameObject;
                        Follow.transform.position = Follow.followTarget.transform.position + new Vector3(0, 5, -10);
                    }
                }
                return Report();
        }
        return "? " + line;
    }

    /// <summary>Reports the contact to both sides, as the engine would.</summary>
    string Contact(int attackerID, int targetID, RobotClass.PartType partType)
    {
        DamageClass damage = EngineHost.SceneObjects.Select(go => go.GetComponent<DamageClass>())
            .LastOrDefault(d => d != null && d.robot && d.robot.PlayerID == attackerID && d.GetComponent<Collider>().enabled && !spentBullets.Contains(d));
        RobotClass target = Robots.FirstOrDefault(r => r.PlayerID == targetID);
        if (damage == null || target == null)
            return $"robot {attackerID} has no active bullet or hitbox, or there is no robot {targetID}";
        Part_Parent part = target.FindPart(partType);
        if (damage.dmgType == DamageClass.DamageType.Ranged)
            spentBullets.Add(damage);
        part.gameObject.SendMessage("OnTriggerEnter", damage.GetComponent<Collider>());
        damage.gameObject.SendMessage("OnTriggerEnter", part.GetComponent<Collider>());
        return $"robot {attackerID}'s {damage.name} hits robot {targetID}'s {part.name}";
    }

    public string Report()
    {
        var lines = new List<string> { $"-- {Time.time:F2} s, scene {SceneManager.GetActiveScene().buildIndex}" };
        foreach (RobotClass bot in Robots)
        {
            Camera cam = bot.camMenu.gameObject.activeSelf && bot.camMenu.enabled ? bot.camMenu : bot.camBattle;
            Animator animator = bot.animController;
            lines.Add($"robot {bot.PlayerID}: {(cam == bot.camMenu ? "menu" : "battle")} camera {cam.rect}, at {bot.transform.position} heading {bot.transform.rotation.eulerAngles.y:F0}, speed {bot.speed}, walk {animator.GetFloat("Walk"):F2}"
                + (Pads.TryGetValue(bot.PlayerID, out VirtualPad pad) ? $", pad motors {pad.LeftMotor:F2} {pad.RightMotor:F2}" : string.Empty));
            lines.Add("  parts: " + string.Join(", ", Enum.GetValues<RobotClass.PartType>().Select(bot.FindPart)
                .Select(p => $"{p.name.Replace("(Clone)", string.Empty)} {p.CurrentHealth}/{p.MaxHealth}{(p.IsOnline() ? string.Empty : " offline")}")));
            WeaponClass left = bot.FindWeapon(RobotClass.PartType.LeftArm), right = bot.FindWeapon(RobotClass.PartType.RightArm);
            lines.Add($"  weapons: left {left.weaponType} ammo {left.CurrentAmmo}/{left.ClipSize}, right {right.weaponType} ammo {right.CurrentAmmo}/{right.ClipSize}");
            CustomScript custom = bot.GetComponentInChildren<CustomScript>();
            lines.Add("  customizer: " + string.Join(" ", typeof(CustomScript).GetFields().Where(f => f.FieldType == typeof(Slider))
                .Select(f => $"{f.Name} {((Slider)f.GetValue(custom)).value:0.00}")));
            lines.Add($"  HUD {(bot.HUD.gameObject.activeSelf ? "shown" : "hidden")}: " + string.Join(", ", typeof(HUDScript).GetFields().Where(f => f.Name.Contains("Gauge"))
                .Select(f => $"{f.Name} {((RectTransform)f.GetValue(bot.HUD)).GetComponentInChildren<Text>().text}"))
                + (bot.HUD.gameOverPanel.gameObject.activeSelf ? ", game over: " + bot.HUD.gameOverPanel.GetChild(0).GetComponent<Image>().sprite.name : string.Empty));
        }
        int bullets = EngineHost.SceneObjects.Count(go => go.GetComponent<BulletScript>() != null);
        if (bullets > 0)
            lines.Add($"bullets flying: {bullets}");
        if (Manager)
            lines.Add($"timer {(Manager.timer.gameObject.activeSelf ? Manager.timer.text : "hidden")}, in combat {Manager.inCombat}");
        if (Follow)
            lines.Add($"follow camera at {Follow.transform.position}");
        if (Wheel)
            lines.Add($"wheel spin {-Wheel.GetComponent<Rigidbody>().angularVelocity.x:F2} rad/s, _MotionAmount {Wheel.motionVectorRenderer.material.GetFloat(Shader.PropertyToID("_MotionAmount")):F3}");
        return string.Join(Environment.NewLine, lines);
    }
}
