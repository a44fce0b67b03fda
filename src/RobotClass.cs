/*
 * Builds and runs one robot from swappable parts. Initialize or AddPart loads each part prefab
 * from Resources, attaches its pieces to the matching bone, registers it in partList (and arms in
 * weaponList) and wires its OnDestroyed reaction. Health, weight and speed are sums over partList,
 * so GetPercentHealth and SetSpeed give meaningful values only after the parts exist. While the
 * battle camera is on, Update refreshes the HUD every frame. Part_Parent reports destruction
 * through OnDestroyed and forwards hits on dead parts to DamageCore, and the core's destruction
 * tells ManagerScriptV2 the player is out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RobotClass : MonoBehaviour
{
    private int playerID;
    /// <summary>
    /// Set by the spawner before Initialize; the core's destruction hands it to
    /// ManagerScriptV2.PlayerOffline, and damage triggers compare it to tell their owner.
    /// </summary>
    public int PlayerID { get { return playerID; } set { playerID = value; } }
    [SerializeField]
	public Animator animController;
    /// <summary>
    /// Created lazily by AddPart; FindPart returns null while it is still null.
    /// </summary>
    private List<Part_Parent> partList;
    private List<WeaponClass> weaponList;


    public float speed;

    public HUDScript HUD;
    /// <summary>
    /// Health as a percentage from 0 to 100, refreshed in Update.
    /// </summary>
    public float health;

    public Camera camBattle;
    public Camera camMenu;

	public enum PartType
	{
        Head,
        Core,
        LeftArm,
        RightArm,
        Legs
    };

    [SerializeField]
    public GameObject explosionPrefab;
    [SerializeField]
    public GameObject hitPrefab;
    [SerializeField]
    public GameObject boostPrefab;
    [SerializeField]
    public GameObject weaponMuzzlePrefab;
    [SerializeField]
    public GameObject partMalfunctionPrefab;
    [SerializeField]
    private GameObject boostLocation;

    [SerializeField] private BoneScript bones;


	private void Update()
	{
		if(camBattle.enabled)
		{
            // A GetPercentHealth of 0.8 becomes 80.
            health = GetPercentHealth() * 100;
            // The HUD is initialised with this robot on every frame, before its health and weapon
            // displays are updated.
            HUD.Initialize(this);
            HUD.UpdateHealthSystem();
            HUD.UpdateWeaponSystem();
        
		}
	}
	public void Initialize(List<string> partStrings = null)
    {
        // Needs at least five names, in the order head, core, left arm, right arm, legs; a shorter
        // or null list builds every part from "Robot1".
        if (partStrings != null && partStrings.Count > 4)
        {
            AddPart(PartType.Head, partStrings[0]);
            AddPart(PartType.Core, partStrings[1]);
            AddPart(PartType.LeftArm, partStrings[2]);
            AddPart(PartType.RightArm, partStrings[3]);
            AddPart(PartType.Legs, partStrings[4]);
        }
        else
        {
            AddPart(PartType.Head, "Robot1");
            AddPart(PartType.Core, "Robot1");
            AddPart(PartType.LeftArm, "Robot1");
            AddPart(PartType.RightArm, "Robot1");
            AddPart(PartType.Legs, "Robot1");
        }
    }

    /// <summary>
    /// Speed comes from the weight of the parts present now; AddPart does not update it.
    /// </summary>
    public void SetSpeed()
    {
        speed = DetermineSpeed();
        GetComponent<Movement>().SetSpeed(speed);
    }

    public void AddPart(PartType partToAdd, string partName)
    {
        // An existing part of the same type is removed first, but this check runs only once
        // partList holds at least two parts.
        if (partList != null && partList.Count > 1)
            if (partList.Where(x => x.partType == partToAdd).Count() > 0)
                RemovePart(partToAdd);

        string partPath = string.Empty;
        GameObject bodyPart;

        if (partList == null)
        {
            partList = new List<Part_Parent>();
        }

        if (weaponList == null)
        {
            weaponList = new List<WeaponClass>();
        }

        // Each case instantiates from a Resources path built from the type folder and partName,
        // such as "Head/Robot1Head" or "LeftArm/Robot1ForeArm". It parents the object to a bone
        // with zero local offset and rotation, and lists the object in its own bodyParts so
        // RemovePart can destroy it later.
        switch (partToAdd)
        {
		case PartType.Head:
			partPath = "Head/" + partName + "Head";
			bodyPart = (GameObject)Instantiate(Resources.Load(partPath));
			bodyPart.GetComponent<Part_Parent>().bodyParts.Add(bodyPart);
			bodyPart.GetComponent<Part_Parent>().robot = this;
			// The lambda captures this case's bodyPart, so the malfunction effect spawns where
			// that part is when it dies; losing the head hides the HUD.
			bodyPart.GetComponent<Part_Parent>().OnDestroyed = () =>
			{
				HeadDisabled();
				Instantiate(partMalfunctionPrefab, bodyPart.transform.position, bodyPart.transform.rotation);
			};
			bodyPart.transform.SetParent(bones.boneHead);
			bodyPart.transform.localPosition = new Vector3(0, 0, 0);
			bodyPart.transform.localRotation = Quaternion.identity;
			partList.Add(bodyPart.GetComponent<Part_Parent>());
			break;


            case PartType.Core:
			partPath = "Core/" + partName + "Core";
			bodyPart = (GameObject)Instantiate(Resources.Load(partPath));
			bodyPart.GetComponent<Part_Parent>().bodyParts.Add(bodyPart);
			bodyPart.GetComponent<Part_Parent>().robot = this;
			bodyPart.GetComponent<Part_Parent>().OnDestroyed = () =>
			{
				// Losing the core disables input, takes the player out of the match, plays the
				// death animation and explosion, zeroes movement and rotation input and hides the
				// first child of ArrowCanvas.
				GetComponent<Controls>().enabledControls = false;
				ManagerScriptV2.Instance.PlayerOffline(playerID);
				animController.SetTrigger("OnDeath");
				Instantiate(explosionPrefab, transform.position, transform.rotation);
				GetComponent<Movement>().setRotation(Vector2.zero);
				GetComponent<Movement>().SetMovement(Vector3.zero);
				Instantiate(partMalfunctionPrefab, bodyPart.transform.position, bodyPart.transform.rotation);
				transform.Find("ArrowCanvas").GetChild(0).gameObject.SetActive(false);
			};
			bodyPart.transform.SetParent(bones.boneTorse);
			bodyPart.transform.localPosition = new Vector3(0, 0, 0);
			bodyPart.transform.localRotation = Quaternion.identity;
			partList.Add(bodyPart.GetComponent<Part_Parent>());
			break;
		case PartType.LeftArm:
			partPath = "LeftArm/" + partName;
			// The forearm carries the Part_Parent and WeaponClass; the upper arm is only added to
			// the forearm's bodyParts, so it is destroyed along with it.
			bodyPart = (GameObject)Instantiate(Resources.Load(partPath + "ForeArm"));
			bodyPart.GetComponent<Part_Parent>().bodyParts.Add(bodyPart);
			bodyPart.GetComponent<Part_Parent>().robot = this;
			bodyPart.GetComponent<Part_Parent>().OnDestroyed = () =>
			{
				// Part_Parent also sets online to false right after this callback returns.
				bodyPart.GetComponent<Part_Parent>().online = false;
				Instantiate(partMalfunctionPrefab, bodyPart.transform.position, bodyPart.transform.rotation);
			};
			bodyPart.transform.SetParent(bones.boneLeftFore);
			bodyPart.transform.localPosition = new Vector3(0, 0, 0);
			bodyPart.transform.localRotation = Quaternion.identity;
			partList.Add(bodyPart.GetComponent<Part_Parent>());
			weaponList.Add(bodyPart.GetComponent<WeaponClass>());
			GameObject leftUpperArm = (GameObject)Instantiate(Resources.Load(partPath + "UpperArm"));
			bodyPart.GetComponent<Part_Parent>().bodyParts.Add(leftUpperArm);
			leftUpperArm.transform.SetParent(bones.boneLeftBi);
			leftUpperArm.transform.localPosition = new Vector3(0, 0, 0);
			leftUpperArm.transform.localRotation = Quaternion.identity;
			break;


		case PartType.RightArm:
			partPath = "RightArm/" + partName;
			bodyPart = (GameObject)Instantiate(Resources.Load(partPath + "ForeArm"));
			bodyPart.GetComponent<Part_Parent>().bodyParts.Add(bodyPart);
			bodyPart.GetComponent<Part_Parent>().robot = this;
			bodyPart.GetComponent<Part_Parent>().OnDestroyed = () =>
			{
				bodyPart.GetComponent<Part_Parent>().online = false;
				Instantiate(partMalfunctionPrefab, bodyPart.transform.position, bodyPart.transform.rotation);
			};
			bodyPart.transform.SetParent(bones.boneRightFore);
			bodyPart.transform.localPosition = new Vector3(0, 0, 0);
			bodyPart.transform.localRotation = Quaternion.identity;
			partList.Add(bodyPart.GetComponent<Part_Parent>());
			weaponList.Add(bodyPart.GetComponent<WeaponClass>());
			GameObject rightUpperArm = (GameObject)Instantiate(Resources.Load(partPath + "UpperArm"));
			bodyPart.GetComponent<Part_Parent>().bodyParts.Add(rightUpperArm);
			rightUpperArm.transform.SetParent(bones.boneRightBi);
			rightUpperArm.transform.localPosition = new Vector3(0, 0, 0);
			rightUpperArm.transform.localRotation = Quaternion.identity;
			break;


		case PartType.Legs:
			partPath = "Legs/" + partName;
			bodyPart = (GameObject)Instantiate(Resources.Load(partPath + "Pelvis"));
			bodyPart.GetComponent<Part_Parent>().bodyParts.Add(bodyPart);
			bodyPart.GetComponent<Part_Parent>().robot = this;
			bodyPart.GetComponent<Part_Parent>().OnDestroyed = () =>
			{
				// Destroyed legs halve the current speed, so 50 becomes 25.
				LegsDisable();
				Instantiate(partMalfunctionPrefab, bodyPart.transform.position, bodyPart.transform.rotation);
			};
			bodyPart.transform.SetParent(bones.bonePelvis);
			bodyPart.transform.localPosition = new Vector3(0, 0, 0);
			bodyPart.transform.localRotation = Quaternion.identity;
			partList.Add(bodyPart.GetComponent<Part_Parent>());
			// The four thigh and shin models are optional and load only when a LeftUpperLeg prefab
			// exists for this part name.
			if (Resources.Load(partPath + "LeftUpperLeg") != null)
			{
				GameObject leftUpperLeg = (GameObject)Instantiate(Resources.Load(partPath + "LeftUpperLeg"));
				bodyPart.GetComponent<Part_Parent>().bodyParts.Add(leftUpperLeg);
				leftUpperLeg.transform.SetParent(bones.boneLeftThigh);
				leftUpperLeg.transform.localPosition = new Vector3(0, 0, 0);
				leftUpperLeg.transform.localRotation = Quaternion.identity;

				GameObject rightUpperLeg = (GameObject)Instantiate(Resources.Load(partPath + "RightUpperLeg"));
				bodyPart.GetComponent<Part_Parent>().bodyParts.Add(rightUpperLeg);
				rightUpperLeg.transform.SetParent(bones.boneRightThigh);
				rightUpperLeg.transform.localPosition = new Vector3(0, 0, 0);
				rightUpperLeg.transform.localRotation = Quaternion.identity;

				GameObject leftLowerLeg = (GameObject)Instantiate(Resources.Load(partPath + "LeftLowerLeg"));
				bodyPart.GetComponent<Part_Parent>().bodyParts.Add(leftLowerLeg);
				leftLowerLeg.transform.SetParent(bones.boneLeftShin);
				leftLowerLeg.transform.localPosition = new Vector3(0, 0, 0);
				leftLowerLeg.transform.localRotation = Quaternion.identity;

				GameObject rightLowerLeg = (GameObject)Instantiate(Resources.Load(partPath + "RightLowerLeg"));
				bodyPart.GetComponent<Part_Parent>().bodyParts.Add(rightLowerLeg);
				rightLowerLeg.transform.SetParent(bones.boneRightShin);
				rightLowerLeg.transform.localPosition = new Vector3(0, 0, 0);
				rightLowerLeg.transform.localRotation = Quaternion.identity;
			}
			break;
        }
    }

    public void RemovePart(PartType partToRemove)
    {
        if (partToRemove == PartType.LeftArm || partToRemove == PartType.RightArm)
        {
            // For arms, the matching weapon is dropped from weaponList first, found through its
            // part's type.
            weaponList.RemoveAt(weaponList.IndexOf(weaponList.Where(x => x.part.partType == partToRemove).FirstOrDefault()));
        }

        int listValue = partList.IndexOf(partList.Where(x => x.partType == partToRemove).FirstOrDefault());
        // Walks bodyParts backwards and destroys every piece, including the part's own object that
        // was added first, before the part leaves partList.
        for (int i = partList[listValue].bodyParts.Count - 1; i >= 0; i--)
        {
            Destroy(partList[listValue].bodyParts[i]);
        }
        partList.RemoveAt(listValue);

    }

    /// <summary>
    /// Sums current and max health over all parts: five 100-health parts with the head at 0 give
    /// 400 / 500 = 0.8. With no parts both sums are 0 and the float division gives NaN.
    /// </summary>
    public float GetPercentHealth()
    {
        float health = 0;
        float maxHealth = 0;
        for (int i = 0; i < partList.Count; i++)
        {
            health += partList[i].CurrentHealth;
            maxHealth += partList[i].MaxHealth;
        }

        return health / maxHealth;
    }
    /// <summary>
    /// Sum of every part's MaxHealth, ignoring damage.
    /// </summary>
    public float GetBotMaxHealth()
    {
        float health = 0;
        for (int i = 0; i < partList.Count; i++)
        {
            health += partList[i].MaxHealth;
        }

        return health;
    }
    /// <summary>
    /// A total weight up to 5 gives speed 70, up to 8 gives 50, and anything heavier gives 30; a
    /// weight of 6.5 gives 50.
    /// </summary>
    float DetermineSpeed()
    {
        float weight = DetermineWeight();
        if (weight <= 5)
            return 70;
        else if (weight <= 8)
            return 50;
        else
            return 30;
    }
    public float DetermineWeight()
    {
        float weight = 0;
        for (int i = 0; i < partList.Count; i++)
        {
            weight += partList[i].weight;
        }

        return weight;
    }

    public void DamageCore(int dmg)
    {
		// Hits forwarded from a destroyed part go through the core's own Damaged, so they also
		// show a hit effect and vibrate the controller.
		FindPart(PartType.Core).Damaged(dmg);
    }

    public void BoostEffect()
    {
        // Adding 180 to the yaw points the boost effect backwards from the robot's facing, and
        // parenting it to boostLocation makes it follow the robot.
        Vector3 rot = transform.rotation.eulerAngles;
        rot += new Vector3(0, 180, 0);

        GameObject boostEffect = Instantiate(boostPrefab, boostLocation.transform.position, Quaternion.Euler(rot));
        boostEffect.transform.parent = boostLocation.transform;
    }

    public void FireWeapon(bool isRight)
    {
        // true fires the right arm's weapon, false the left arm's.
        if (isRight)
        {
            FindWeapon(PartType.RightArm).OnUse();
        }
        else
        {
            FindWeapon(PartType.LeftArm).OnUse();
        }
    }

    public Part_Parent FindPart(PartType partType)
    {
        if (partList == null)
            return null;
        // Returns the first part of that type, or null if there is none.
        return partList.Where(x => x.partType == partType).FirstOrDefault();
    }
    public WeaponClass FindWeapon(PartType partType)
    {
        if (weaponList == null)
            return null;
        // Weapons are matched through their part's partType, not through a type of their own.
        return weaponList.Where(x => x.part.partType == partType).FirstOrDefault();
    }

    public void HeadDisabled()
    {
        // Deactivating the HUD object is the whole effect of losing the head.
        HUD.gameObject.SetActive(false);
    }

    public void LegsDisable()
    {
        // Halves whatever speed was last set and pushes the result to Movement.
        speed /= 2;
        GetComponent<Movement>().SetSpeed(speed);
    }
}
