/*
 * Trigger handling for a hit volume owned by robot: Player-tagged colliders of the owner's own
 * robot or parts are ignored, and any other contact disables a melee collider or destroys a ranged
 * object. The damage amount defaults to 1.
 */
using UnityEngine;

public class DamageClass : MonoBehaviour {
    public RobotClass robot;

    [SerializeField]
    public DamageType dmgType;

    int damage = 1;

    private void OnTriggerEnter(Collider other)
    {
        // Passes for a Player-tagged collider under another robot or under another robot's part,
        // and for any collider not tagged Player.
        if (((other.gameObject.GetComponentInParent<RobotClass>() != null && !IsOwners(other.gameObject.GetComponentInParent<RobotClass>().PlayerID)) && other.gameObject.tag == "Player") ||
            (other.gameObject.GetComponentInParent<Part_Parent>() != null && !IsOwners(other.gameObject.GetComponentInParent<Part_Parent>().robot.PlayerID) && other.gameObject.tag == "Player") ||
            other.gameObject.tag != "Player")
        {
            if (dmgType == DamageType.Melee)
            {
                GetComponent<Collider>().enabled = false;
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }

    public int Damage
    {
        get
        {
            return damage;
        }

        set
        {
            damage = value;
        }
    }

    public bool IsOwners(int playerID)
    {
        return playerID == robot.PlayerID;
    }

    public enum DamageType { Melee, Ranged };
}
