/*
 * Spawns a robot for each counted controller when the scene starts. Each joystick name longer than
 * five characters gets a copy of tempPrefab at the next start position, a sequential PlayerID from
 * 0, default parts and its battle camera switched on. A second pass then splits the screen by
 * player count into quadrants, two horizontal halves or the full screen.
 */
using System.Collections.Generic;
using UnityEngine;

public class Start_Game : MonoBehaviour
{
	public GameObject tempPrefab;

	private List<GameObject> heads;
	private List<RobotClass> players;
	public List<GameObject> startPositions;

	// Use this for initialization
	void Start()
	{
		StartGame();
	}

	// Update is called once per frame
	void Update()
	{

	}

	void StartGame()
	{
		int playerID = 0;
		// Entries of five characters or fewer, such as empty names, are skipped and use up no
		// start position or ID.
		string[] sticks = Input.GetJoystickNames();
		players = new List<RobotClass>();
		for (int i = 0; i < sticks.Length; i++)
		{
			if (sticks[i].Length > 5)
			{
				GameObject robot = Instantiate(tempPrefab);
				// The n-th counted controller takes startPositions[n], so the list needs an entry
				// for every player.
				robot.transform.position = startPositions[playerID].transform.position;
				robot.transform.rotation = startPositions[playerID].transform.rotation;

				robot.GetComponent<RobotClass>().PlayerID = playerID;

				robot.GetComponent<RobotClass>().Initialize();
				// A provisional viewport that the loop below replaces for player IDs 0 to 3.
				robot.GetComponentInChildren<Camera>().rect = new Rect(0.5f, 0f, 0.5f, 1f);
				robot.GetComponent<RobotClass>().camBattle.enabled = true;
				if (robot.GetComponent<RobotClass>().camBattle != null)
				{
					robot.GetComponent<RobotClass>().camMenu.enabled = false;
				}
				players.Add(robot.GetComponent<RobotClass>());
				playerID += 1;
			}
		}
		foreach (RobotClass robot in players)
		{
			Camera cam = robot.GetComponentInChildren<Camera>();
			// Viewport rects are normalized with y measured from the bottom, so ID 0 is top-left
			// and ID 3 bottom-right; with three players the bottom-right quarter stays empty.
			if (players.Count >= 3)
			{
				// IDs above 3 match no case and keep the provisional rect.
				switch (robot.PlayerID)
				{
				case 0:
					cam.rect = new Rect(0f, 0.5f, 0.5f, 0.5f);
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
			else if (players.Count == 2)
			{
				// Two players share the screen as top (ID 0) and bottom (ID 1) halves.
				switch (robot.PlayerID)
				{
				case 0:
					cam.rect = new Rect(0f, 0.5f, 1f, 0.5f);
					break;
				case 1:
					cam.rect = new Rect(0f, 0f, 1f, 0.5f);
					break;
				}
			}
			else
			{
				// A lone player gets the full screen.
				cam.rect = new Rect(0f, 0f, 1f, 1f);
			}
		}
	}
}
