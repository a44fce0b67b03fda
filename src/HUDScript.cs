/*
 * Updates one robot's HUD gauges from its parts and weapons, and Initialize must supply that
 * RobotClass before either update method runs. UpdateHealthSystem sets five health sliders to
 * current over max health, rounded to one decimal, and writes the matching percentage text.
 * UpdateWeaponSystem shows ammo per arm for online ranged weapons and the weapon timer otherwise.
 * Each gauge is a RectTransform whose child Slider and Text are looked up again on every call.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUDScript : MonoBehaviour {

    public RectTransform gameOverPanel;
    public RectTransform weaponHealthGaugeLeft;
    public RectTransform weaponHealthGaugeRight;
    public RectTransform headGauge;
    public RectTransform legGauge;
    public RectTransform coreGauge;
    public RectTransform weaponAmmoGaugeLeft;
    public RectTransform weaponAmmoGaugeRight;

    /// <summary>
    /// Set only by Initialize; both update methods read it without a null check.
    /// </summary>
    RobotClass robot;


    
    public void Initialize(RobotClass bot)
    {
        robot = bot;
    }

    public void UpdateHealthSystem()
    {
        // Rounding to one decimal makes the gauges move in tenths: 87 of 100 health gives 0.87,
        // shown as 0.9 and "90%"; Math.Round sends exact midpoints to the even digit.
        weaponHealthGaugeLeft.GetComponentInChildren<Slider>().value =
            (float)System.Math.Round(robot.FindPart(RobotClass.PartType.LeftArm).CurrentHealth / robot.FindPart(RobotClass.PartType.LeftArm).MaxHealth, 1);
        weaponHealthGaugeRight.GetComponentInChildren<Slider>().value =
            (float)System.Math.Round(robot.FindPart(RobotClass.PartType.RightArm).CurrentHealth / robot.FindPart(RobotClass.PartType.RightArm).MaxHealth, 1);

        headGauge.GetComponentInChildren<Slider>().value =
            (float)System.Math.Round(robot.FindPart(RobotClass.PartType.Head).CurrentHealth / robot.FindPart(RobotClass.PartType.Head).MaxHealth, 1);
        legGauge.GetComponentInChildren<Slider>().value =
            (float)System.Math.Round(robot.FindPart(RobotClass.PartType.Legs).CurrentHealth / robot.FindPart(RobotClass.PartType.Legs).MaxHealth, 1);
        coreGauge.GetComponentInChildren<Slider>().value =
            (float)System.Math.Round(robot.FindPart(RobotClass.PartType.Core).CurrentHealth / robot.FindPart(RobotClass.PartType.Core).MaxHealth, 1);


        // The text is built from the already-rounded slider value, so bar and label agree to the
        // tenth.
        weaponHealthGaugeLeft.GetComponentInChildren<Text>().text = weaponHealthGaugeLeft.GetComponentInChildren<Slider>().value * 100 + "%";
        weaponHealthGaugeRight.GetComponentInChildren<Text>().text = weaponHealthGaugeRight.GetComponentInChildren<Slider>().value * 100 + "%";


        headGauge.GetComponentInChildren<Text>().text = headGauge.GetComponentInChildren<Slider>().value * 100 + "%";
        legGauge.GetComponentInChildren<Text>().text = legGauge.GetComponentInChildren<Slider>().value * 100 + "%";
        coreGauge.GetComponentInChildren<Text>().text = coreGauge.GetComponentInChildren<Slider>().value * 100 + "%";
    }

    public void UpdateWeaponSystem()
    {
        // The ammo view needs a ranged weapon on an arm that is online; 12 rounds in a 20-round
        // clip gives 0.6 and "12 / 20".
        if (robot.FindWeapon(RobotClass.PartType.LeftArm).weaponType == WeaponClass.WeaponType.Ranged && robot.FindPart(RobotClass.PartType.LeftArm).IsOnline())
        {
            float clip = robot.FindWeapon(RobotClass.PartType.LeftArm).ClipSize;
            float ammo = robot.FindWeapon(RobotClass.PartType.LeftArm).CurrentAmmo;

            weaponAmmoGaugeLeft.GetComponentInChildren<Slider>().value = ammo / clip;
            weaponAmmoGaugeLeft.GetComponentInChildren<Text>().text = ammo + " / " + clip;
        }
        else
        {
            // Otherwise the bar shows the weapon's timer value directly and the count text is
            // cleared.
            weaponAmmoGaugeLeft.GetComponentInChildren<Slider>().value = robot.FindWeapon(RobotClass.PartType.LeftArm).timer;
            weaponAmmoGaugeLeft.GetComponentInChildren<Text>().text = string.Empty;
        }

        if (robot.FindWeapon(RobotClass.PartType.RightArm).weaponType == WeaponClass.WeaponType.Ranged && robot.FindPart(RobotClass.PartType.RightArm).IsOnline())
        {
            float clip = robot.FindWeapon(RobotClass.PartType.RightArm).ClipSize;
            float ammo = robot.FindWeapon(RobotClass.PartType.RightArm).CurrentAmmo;

            weaponAmmoGaugeRight.GetComponentInChildren<Slider>().value = ammo / clip;
            weaponAmmoGaugeRight.GetComponentInChildren<Text>().text = ammo + " / " + clip;
        }
        else
        {
            weaponAmmoGaugeRight.GetComponentInChildren<Slider>().value = robot.FindWeapon(RobotClass.PartType.RightArm).timer;
            weaponAmmoGaugeRight.GetComponentInChildren<Text>().text = string.Empty;
        }

    }



}
