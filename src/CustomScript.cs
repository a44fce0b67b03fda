/*
 * Lets a player swap parts on the robot held in robotPrefab and shows that robot's stats.
 * SetPartDirection cycles which slot is selected, wrapping between Head and Legs; SetPart cycles
 * that slot's index in partIds, wrapping at robotCount, attaches the part named "Robot" plus the
 * 1-based index through RobotClass.AddPart, then refreshes the sliders. robotCount is the number
 * of prefabs under Resources "Core", so each slot offers that many choices.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomScript : MonoBehaviour
{
    int robotCount;
    public GameObject robotPrefab;
    public Transform startPosition;

    RobotClass.PartType selectedPart;

    /// <summary>
    /// Slider scales: each stat is divided by its constant, so a damage of 10 shows as 0.5 and a
    /// 300 HP robot as 0.5.
    /// </summary>
    const float MAX_DMG = 20f;
    const float MAX_ROF = 1f;
    const float MAX_CLIP = 20f;
    const float MAX_CD = 2f;
    const float MAX_HP = 600f;
    const float MAX_WEIGHT = 15f;
    
    /// <summary>
    /// One current index per part type, indexed by the int value of selectedPart; all start at 0,
    /// which SetPart maps to "Robot1".
    /// </summary>
    int[] partIds = new int[5];
    public Slider LeftWeaponDmg;
    public Slider LeftWeaponRoF;
    public Slider LeftWeaponClip;
    public Slider LeftWeaponCD;
    public Slider RightWeaponDmg;
    public Slider RightWeaponRoF;
    public Slider RightWeaponClip;
    public Slider RightWeaponCD;

    public Slider MainHP;
    public Slider MainWeight;

    public void UpdateUI()
    {
        // Reads whichever robot robotPrefab points to now, and SetRoboPrefab replaces that robot
        // whenever a player joins.
        WeaponClass left = robotPrefab.GetComponent<RobotClass>().FindWeapon(RobotClass.PartType.LeftArm);
        WeaponClass right = robotPrefab.GetComponent<RobotClass>().FindWeapon(RobotClass.PartType.RightArm);

        LeftWeaponDmg.value = left.DamageAmount / MAX_DMG;
        LeftWeaponRoF.value = left.RateOfFire / MAX_ROF;
        LeftWeaponClip.value = left.ClipSize / MAX_CLIP;
        LeftWeaponCD.value = left.Cooldown / MAX_CD;

        RightWeaponDmg.value = right.DamageAmount / MAX_DMG;
        RightWeaponRoF.value = right.RateOfFire / MAX_ROF;
        RightWeaponClip.value = right.ClipSize / MAX_CLIP;
        RightWeaponCD.value = right.Cooldown / MAX_CD;

        MainHP.value = robotPrefab.GetComponent<RobotClass>().GetBotMaxHealth() / MAX_HP;
        MainWeight.value = robotPrefab.GetComponent<RobotClass>().DetermineWeight() / MAX_WEIGHT;
    }


	// Use this for initialization
	void Start () {
        // robotCount has to be known before any SetPart call wraps against it.
        GetRobotCount();
        UpdateUI();
    }

    public void GetRobotCount()
    {
        robotCount = Resources.LoadAll<GameObject>("Core").Length;
    }

    void Initialize()
    {
        robotPrefab = Instantiate(Resources.Load("Skele/RobotRig")) as GameObject;
        robotPrefab.transform.position = startPosition.position;
        robotPrefab.transform.rotation = startPosition.rotation;
        if (robotPrefab.GetComponent<RobotClass>().camBattle != null)
        {
            robotPrefab.GetComponent<RobotClass>().camBattle.enabled = false;
        }

        
    }

    public void SetPart(float direction)
    {
        if (direction > 0)
        {
            // With robotCount 3, stepping up from index 2 wraps to 0 and stepping down from 0
            // wraps to 2; a direction of exactly zero counts as down.
            if (partIds[(int)selectedPart] >= robotCount - 1)
            {
                partIds[(int)selectedPart] = 0;
            }
            else
            {
                partIds[(int)selectedPart]++;
            }
        }
        else
        {
            if (partIds[(int)selectedPart] <= 0)
            {
                partIds[(int)selectedPart] = robotCount - 1;
            }
            else
            {
                partIds[(int)selectedPart]--;
            }
        }

        robotPrefab.GetComponent<RobotClass>().AddPart(selectedPart, "Robot" + (partIds[(int)selectedPart] + 1));
        UpdateUI();
    }

    public void SetPartDirection(float direction)
    {
        if(direction > 0)
        {
            if (selectedPart != RobotClass.PartType.Legs)
            {
                // Depends on enum order, with Head first and Legs last, and steps through whatever
                // types lie between them.
                selectedPart++;
            }
            else
            {
                selectedPart = RobotClass.PartType.Head;
            }
        }
        else
        {
            if (selectedPart != RobotClass.PartType.Head)
            {
                selectedPart--;
            }
            else
            {
                selectedPart = RobotClass.PartType.Legs;
            }
        }
    }


    public void SetRoboPrefab(GameObject robot)
    {
        robotPrefab = robot;
    }

}
