/*
 * Runs the end of a match. A single ManagerScriptV2 is reachable through Instance. It keeps every
 * robot in playerCount and the surviving ones in activePlayers, and PlayerOffline drops a robot
 * from activePlayers by its ID. While inCombat is true, Update counts the timer down. Once one
 * active robot is left or time runs out, it asks DetermineWinner for a playerCount index, shows
 * victory or defeat sprites on each robot's HUD panel and loads scene 0 ten seconds later.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ManagerScriptV2 : MonoBehaviour
{
    // SINGLETON STUFF
    private static ManagerScriptV2 instance;
    /// <summary>
    /// Null until this component's Start has run and assigned it.
    /// </summary>
    public static ManagerScriptV2 Instance { get { return instance; } }
    /// <summary>
    /// Every robot in the match; DetermineWinner returns indexes into this list.
    /// </summary>
    public List<RobotClass> playerCount;
    public List<RobotClass> activePlayers;

    //MATCH VARIABLES
    public float maxTimer = 1200;  //20 minute timer
    /// <summary>
    /// Seconds left; Start sets it to maxTimer and Update subtracts frame time from it while
    /// inCombat is true.
    /// </summary>
    public float gameTimer;
    public bool inCombat;
    public Text timer;

    //DISPLAY
    public Sprite defeatImg;
    public Sprite victoryImg;

    private void Start()
    {
        instance = this;
        playerCount = new List<RobotClass>();
        activePlayers = new List<RobotClass>();
        gameTimer = maxTimer;
        timer.gameObject.SetActive(false);
        Debug.Log(defeatImg.name);
    }

    //REMOVES A PLAYER FROM THE GAME IF THIER CORE IS DESTROYED
    public void PlayerOffline(int ID)
    {

        // Looks up the list position of the robot whose PlayerID matches ID.
        int index = activePlayers.IndexOf(activePlayers.Where(x => x.PlayerID == ID).FirstOrDefault());
        activePlayers.RemoveAt(index);
    }

    private void Update()
    {
        if (inCombat)
        {
            gameTimer -= Time.deltaTime;
            // Rounded to two places for display, so 1199.987 shows as "1199.99".
            timer.text = System.Math.Round(gameTimer, 2).ToString("0.00");
            if (activePlayers.Count == 1 || gameTimer <= 0) //WINNER CHECK if online players is 1 or GAME TIMER <= 0
            {
                int winner = DetermineWinner();
                // -1 means several active robots share the top health percentage.
                if(winner == -1)     //draw
                {
                    for (int i = 0; i < playerCount.Count; i++)
                    {
                        playerCount[i].HUD.gameOverPanel.gameObject.SetActive(true);
                        playerCount[i].HUD.gameOverPanel.transform.GetChild(0).GetComponent<Image>().sprite = defeatImg;
                    }
                }
                else    //victory
                {
                    playerCount[winner].HUD.gameOverPanel.gameObject.SetActive(true);
                    playerCount[winner].HUD.gameOverPanel.transform.GetChild(0).GetComponent<Image>().sprite = victoryImg;
                    playerCount[winner].GetComponent<Controls>().enabledControls = false;
                    for (int i = 0; i < playerCount.Count; i++)
                    {
                        if (i != winner)
                        {
                            playerCount[i].HUD.gameOverPanel.gameObject.SetActive(true);
                            playerCount[i].HUD.gameOverPanel.transform.GetChild(0).GetComponent<Image>().sprite = defeatImg;
                            playerCount[i].GetComponent<Controls>().enabledControls = false;
                        }
                    }
                }
                // Clearing the flag stops the timer and keeps this end-of-match block from running
                // again on later frames, so TransScreen is scheduled only once, by name, ten
                // seconds later.
                inCombat = false;

                //START VICTORY CODE
                Invoke("TransScreen", 10);
            }

        }
    }

    //FIND WINNER
    public int DetermineWinner()
    {
        // topPerc is an index into playerCount, as the caller uses it.
        int topPerc = playerCount.IndexOf(activePlayers[0]);
        // A single remaining robot wins outright without comparing health.
        if (activePlayers.Count == 1) return topPerc;
        // The first pass keeps the active robot with the highest GetPercentHealth; a later robot
        // replaces it only when its value is strictly higher.
        for (int i = 0; i < activePlayers.Count; i++)
        {
            if (activePlayers[i].GetPercentHealth() > playerCount[topPerc].GetPercentHealth())
            {
                topPerc = playerCount.IndexOf(activePlayers[i]);
            }
        }
        // In the second pass, any other active robot with exactly the same percentage makes a
        // draw: 0.6 and 0.6 returns -1, while 0.7 and 0.5 returns the first robot's index.
        for (int i = 0; i < activePlayers.Count; i++)
        {
            if (activePlayers[i].GetPercentHealth() == playerCount[topPerc].GetPercentHealth() && activePlayers[i] != playerCount[topPerc])
            {
                return -1;  //IF false draw
            }
        }
        return topPerc; //IF victory
    }
    
    //TRANSITION TO MAIN MENU
    public void TransScreen()
    {
        // Build index 0 is the scene loaded when the match ends.
        SceneManager.LoadScene(0);
    }

}
