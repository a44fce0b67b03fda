/*
 * Runs a join lobby for up to four XInput pads, polling every connected pad each frame. A spawns a
 * robot for that pad at its start position with controls off and its menu camera shown, B removes
 * it and clears its ready flag, and Start marks it ready. Once more than one pad is ready and the
 * ready count reaches the number of joined robots, every robot switches to battle, the object two
 * levels above is deactivated and the robots go to ManagerScriptV2. AdjustCamera splits the screen
 * by the number of joined robots.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using XInputDotNetPure;

public class LobbyScript : MonoBehaviour
{
    /// <summary>
    /// Ready state per pad index 0 to 3; a flag stays set until B removes that pad's robot.
    /// </summary>
    bool[] readyFlags = new bool[4];
    public List<RobotClass> playerBots;
    public List<GameObject> startPositions;

    [SerializeField]
    CustomScript customization;


    public void AdjustCamera()
    {
        foreach (RobotClass bot in playerBots)
        {
            Camera cam;
            // Lays out whichever camera is active, so the same split applies in the lobby and in
            // battle.
            if (bot.camMenu.gameObject.activeSelf)
            {
                cam = bot.camMenu;
            }
            else
            {
                cam = bot.camBattle;
            }

            // Rect values are normalized x, y, width and height with y measured from the bottom,
            // so with three or four robots PlayerID 0 gets the top-left quarter and 3 the
            // bottom-right; two robots share top and bottom halves, and one gets the full screen.
            if (playerBots.Count >= 3)
            {
                switch (bot.PlayerID)
                {
                    case 0:
                        cam.rect = new Rect(0, 0.5f, 0.5f, 0.5f);
                        break;
                    case 1:
                        cam.rect = new Rect(0.5f, 0.5f, 0.5f, 0.5f);
                        break;
                    case 2:
                        cam.rect = new Rect(0f, 0f, 0.5f, 0.5f);
                        break;
                    case 3:
                        cam.rect = new Rect(0.5f, 0f, 0.5f, 0.5f);
                        break;
                }
            }
            else if (playerBots.Count == 2)
            {
                switch (bot.PlayerID)
                {
                    case 0:
                        cam.rect = new Rect(0f, 0.5f, 1f, 0.5f);
                        break;
                    default:
                        cam.rect = new Rect(0f, 0f, 1f, 0.5f);
                        break;
                }
            }
            else
            {
                cam.rect = new Rect(0f, 0f, 1f, 1f);
            }
        }
    }

    public void AddPlayer(int playerID)
    {
        GameObject robot = Instantiate(Resources.Load<GameObject>("Skele/RobotRig"));
        // The pad index picks the spawn point, so startPositions needs an entry for every pad that
        // can join.
        robot.transform.position = startPositions[playerID].transform.position;
        robot.transform.rotation = startPositions[playerID].transform.rotation;
        robot.GetComponent<RobotClass>().PlayerID = playerID;
        robot.GetComponent<RobotClass>().Initialize(null);
        robot.GetComponent<Controls>().enabledControls = false;

        // The newest robot becomes the one CustomScript edits, replacing any earlier joiner.
        customization.SetRoboPrefab(robot);
        if (robot.GetComponent<RobotClass>().camMenu != null && robot.GetComponent<RobotClass>().camBattle != null)
        {
            robot.GetComponent<RobotClass>().camMenu.gameObject.SetActive(true);
            robot.GetComponent<RobotClass>().camBattle.gameObject.SetActive(false);
        }


        playerBots.Add(robot.GetComponent<RobotClass>());
        AdjustCamera();
    }

    public void RemovePlayer(int playerID)
    {
        int index = playerBots.IndexOf(playerBots.Where(x => x.PlayerID == playerID).FirstOrDefault());
        Destroy(playerBots[index].gameObject);
        playerBots.RemoveAt(index);
        AdjustCamera();
    }

    public void StartCustom()
    {
        
    }


    // Update is called once per frame
    void Update () {
        // Two ready out of two joined starts the match; a lone player never starts, and with three
        // joined but only two ready the check fails.
        if (readyFlags.Where(x => x == true).Count() > 1 && readyFlags.Where(x => x == true).Count() >= playerBots.Count)
        {
            foreach(RobotClass bot in playerBots)
            {
                bot.camMenu.gameObject.SetActive(false);
                bot.camBattle.gameObject.SetActive(true);
                bot.GetComponent<Controls>().enabledControls = true;
                bot.animController.SetTrigger("OnStart");
            }

            // Deactivating the grandparent also stops this Update, so the start sequence runs
            // once; the calls below still complete in this frame.
            transform.parent.parent.gameObject.SetActive(false);
            AdjustCamera();
            foreach (RobotClass bot in playerBots)
            {
                bot.SetSpeed();
            }

            // ToList gives activePlayers and playerCount separate copies of the joined robots.
            ManagerScriptV2.Instance.activePlayers = playerBots.ToList();
            ManagerScriptV2.Instance.inCombat = true;
            ManagerScriptV2.Instance.timer.gameObject.SetActive(true);
            ManagerScriptV2.Instance.playerCount = playerBots.ToList();
        }
        else
        {
            for (int i = 0; i < 4; i++)
            {
                var state = GamePad.GetState((PlayerIndex)i);
                if (state.IsConnected)
                {
                    // The Count check stops a held A from spawning a second robot for the same
                    // pad.
                    if (state.Buttons.A == ButtonState.Pressed && playerBots.Where(x => x.PlayerID == i).Count() <= 0)
                    {
                        AddPlayer(i);
                    }

                    if (state.Buttons.B == ButtonState.Pressed && playerBots.Where(x => x.PlayerID == i).Count() > 0)
                    {
                        RemovePlayer(i);
                        readyFlags[i] = false;
                    }

                    if (state.Buttons.Start == ButtonState.Pressed && playerBots.Where(x => x.PlayerID == i).Count() > 0)
                    {
                        readyFlags[i] = true;
                    }
                }
            }
        }
    }
}
