/*
 * Drives one weapon on a robot part, firing projectiles for a ranged weapon on an online part and
 * otherwise swinging a melee hitbox. A single timer, advanced every frame in Update, gates both
 * the minimum gap between attacks and the length of the reload cooldown; OnUse resets it after
 * each attack or when a reload starts. Update ends the cooldown and refills the clip once the
 * timer reaches the cooldown value. Start and Initialize both fill the clip, and Start hands the
 * part's robot to any child DamageClass.
 */
using UnityEngine;

public class WeaponClass : MonoBehaviour
{

    public enum WeaponType { Melee, Ranged }
    public WeaponType weaponType;

	public Part_Parent part;
    [SerializeField]
    private float rateOfFire;
    [SerializeField]
    private int clipSize;
    private int currentAmmo;
    [SerializeField]
    private float cooldown; //in seconds
    /// <summary>
    /// While true, OnUse does nothing; it is set when the clip runs empty or after a melee swing.
    /// </summary>
    private bool isCooldown = false;
    [SerializeField]
    private int damageAmount;

	public GameObject bullet;
	public float timer = 0;

	#region Accessors
	public float Cooldown
    {
        get { return cooldown; }
        set { cooldown = value; }
    }

    public float RateOfFire
    {
        get { return rateOfFire; }
        set { rateOfFire = value; }
    }

    public int DamageAmount
    {
        get { return damageAmount; }
        set { damageAmount = value; }
    }

    public int ClipSize
    {
        get { return clipSize; }
        set { clipSize = value; }
    }

    public int CurrentAmmo
    {
        get { return currentAmmo; }
        set { currentAmmo = value; }
    }
	#endregion

	void Start()
    {
        currentAmmo = clipSize;
        if (gameObject.GetComponentInChildren<DamageClass>())
        {
            gameObject.GetComponentInChildren<DamageClass>().robot = part.robot;
        }
	}

    /// <summary>
    /// cd is an int, so Initialize can only set whole-second cooldowns.
    /// </summary>
    public void Initialize(int dmg = 10, int cd = 2, int clip = 10, float rof = 0.3f)
    {
        damageAmount = dmg;
        cooldown = cd;
        clipSize = clip;
        rateOfFire = rof;
        currentAmmo = clipSize;
    }


    void Update()
    {
		timer += Time.deltaTime;
		// Because OnUse zeroes timer when cooldown begins, a cooldown of 2 means the clip refills
		// two seconds later.
		if(timer >= cooldown && isCooldown == true)
        {
            isCooldown = false;
            currentAmmo = clipSize;
		}
    }
	
	public void OnUse()
    {
        if (isCooldown == false)
        {
			if (currentAmmo > 0)
            {
                // With rateOfFire 0.3, attacks can come at most once every 0.3 seconds.
                if (rateOfFire <= timer)
                {
                    if (weaponType == WeaponType.Ranged && part.IsOnline())
	                {
						GameObject newBullet = Instantiate(bullet);
						newBullet.transform.position = transform.position;
						newBullet.transform.rotation = part.robot.gameObject.transform.rotation;
						newBullet.GetComponent<DamageClass>().Damage = damageAmount;
						newBullet.GetComponent<DamageClass>().robot = part.robot;
						newBullet.GetComponent<DamageClass>().dmgType = DamageClass.DamageType.Ranged;

	                    currentAmmo--;

						if (part.partType == RobotClass.PartType.LeftArm)
						{
							// Rumble scales with damage, e.g. 10 damage gives 0.5; the left arm
							// uses the first motor, other parts the second.
							part.robot.GetComponent<Controls>().SetVibration(damageAmount/20f, 0f);
						}
						else
						{
							part.robot.GetComponent<Controls>().SetVibration(0f, damageAmount/20f);
						}

						// The muzzle effect is turned -90 degrees about Y from the weapon's
						// rotation.
						Vector3 directionVector = transform.rotation.eulerAngles + new Vector3(0,-90, 0);

						Instantiate(part.robot.weaponMuzzlePrefab, transform.position, Quaternion.Euler(directionVector));
	                }
	                else
                    {
                        // An offline part falls back to a melee swing, and the fixed weak stats it
                        // writes replace the weapon's stored ones.
                        if (part.IsOnline() == false)
                        {
                            rateOfFire = 0.3f;
                            cooldown = 1;
                            damageAmount = 5;
                            currentAmmo = 1;
                        }
						gameObject.transform.GetChild(0).GetComponentInChildren<DamageClass>().Damage = damageAmount;
						gameObject.transform.GetChild(0).GetComponentInChildren<Collider>().enabled = true;
						// Every melee swing starts a cooldown, so the next swing waits the full
						// cooldown.
						isCooldown = true;
						if (part.partType == RobotClass.PartType.LeftArm)
						{
							part.robot.GetComponent<Controls>().SetVibration(0.8f, 0f);
							part.robot.animController.SetTrigger("LeftPunch");
							part.robot.animController.SetFloat("RandLeftPunch", Random.Range(0f, 1f));
						}
						else
						{
							part.robot.GetComponent<Controls>().SetVibration(0f, 0.8f);
							part.robot.animController.SetTrigger("RightPunch");
							part.robot.animController.SetFloat("RandRightPunch", Random.Range(0f, 1f));
						}
	                }
                    timer = 0;
                }
            }
            else 
            {
                // An empty clip starts the reload, which Update finishes.
                isCooldown = true;
                timer = 0;
            }
        }
    }
}
