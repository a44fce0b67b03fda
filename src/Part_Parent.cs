/*
 * Holds health for one robot part and takes damage from trigger colliders tagged "Damage" that
 * another player owns. Each hit rumbles the owner's controller, and OnDestroyed fires once when
 * health first reaches zero. Hits on a destroyed non-core part are passed on to the robot's core.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Part_Parent : MonoBehaviour
{
    [SerializeField]
    private float currentHealth;
    public float CurrentHealth
    {
        get{ return currentHealth; }
        set{ currentHealth = value; }
    }

    [SerializeField]
    private float maxHealth = 100;
    public float MaxHealth
    {
        get { return maxHealth; }
    }

    public RobotClass robot;

    public bool online = true;

    public float weight;

    public RobotClass.PartType partType;

    public List<GameObject> bodyParts = new List<GameObject>();

    /// <summary>
    /// Set by RobotClass.AddPart for each part type it builds.
    /// </summary>
    public Action OnDestroyed;

    public bool IsOnline()
    {
        return online;
    }

    private void Start()
    {
        // Every part starts at full health.
        currentHealth = maxHealth;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Damage" && !other.GetComponent<DamageClass>().IsOwners(robot.PlayerID))
        {
            Damaged(other.GetComponent<DamageClass>().Damage);
        }
    }

	public void Damaged(int dmg)
	{
		Instantiate(robot.hitPrefab, transform.position, transform.rotation);
		// A live part loses health and vibrates the controller: the left arm uses the first motor
		// and the right arm the second. Other parts use both motors at dmg / 15, so 30 damage on a
		// left arm gives SetVibration(3, 0) and on the head (2, 2).
		if (currentHealth > 0)
		{
			currentHealth -= dmg;
			if (partType == RobotClass.PartType.LeftArm)
			{
				robot.GetComponent<Controls>().SetVibration(dmg / 10f, 0);
			}
			else if (partType == RobotClass.PartType.RightArm)
			{
				robot.GetComponent<Controls>().SetVibration(0, dmg / 10f);
			}
			else
			{
				robot.GetComponent<Controls>().SetVibration(dmg / 15f, dmg / 15f);
			}
			// The online flag makes OnDestroyed fire only once, even when later hits keep health
			// below zero.
			if (currentHealth <= 0 && online)
			{
				OnDestroyed();
				online = false;
			}
		}
		else
		{
			// Health is already zero or less here. A part still marked online is destroyed now;
			// otherwise the damage goes to the core, and a destroyed core shows only the hit
			// effect.
			if (online)
			{
				OnDestroyed();
				online = false;
			}
			else if (partType != RobotClass.PartType.Core)
			{
				robot.DamageCore(dmg);
			}
		}
	}
}
