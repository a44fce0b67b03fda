/*
 * Drives two or three pad-controlled robots from the lobby into a battle and checks movement,
 * boosting, shooting, reloading, melee hitboxes, part damage, rumble and how a round ends. Each
 * test starts from Play.Battle, Play.Lobby or MeleeBattle. It then alternates Input lines such as
 * "0 RT" or "wait 0.2" with assertions on robots, scene objects and the virtual pads' motors.
 * Scene objects are counted by clone name with Play.Count, so a count includes everything still
 * alive from earlier steps of the same test.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static RobotClass.PartType;

public class CombatTests
{
    /// <summary>
    /// The first Text under a gauge holds its readout, such as "80%" for the head gauge or "9 / 10"
    /// for an ammo gauge.
    /// </summary>
    static Text Label(RectTransform gauge) { return gauge.GetComponentInChildren<Text>(); }

    /// <summary>
    /// The round result is read from the sprite name of the Image on the first child of the HUD's
    /// game-over panel, which tests compare with "Victory" or "Defeat".
    /// </summary>
    static string EndImage(RobotClass bot) { return bot.HUD.gameOverPanel.GetChild(0).GetComponent<Image>().sprite.name; }

    /// <summary>
    /// Single throws unless exactly one ranged DamageClass is in the scene, so every call also
    /// checks that only one bullet is alive.
    /// </summary>
    static DamageClass Bullet() { return EngineHost.SceneObjects.Select(go => go.GetComponent<DamageClass>()).Single(d => d != null && d.dmgType == DamageClass.DamageType.Ranged); }

    /// <summary>Player 1 has the Robot2 melee arm on the left.</summary>
    static Game MeleeBattle()
    {
        Game game = Play.Lobby("0 A", "1 A", "wait 0.1");
        // The arm is swapped after both pads have joined but before anyone is ready, so the battle
        // starts with it in place.
        game.Bot(1).AddPart(LeftArm, "Robot2");
        return game.Input("0 Start", "1 Start", "wait 0.1", "0", "1");
    }

    [Fact]
    public void SticksDriveAndShouldersBoostOncePerPress()
    {
        // The test expects such a small stick deflection, held for 0.1 s, to leave the robot with
        // no velocity at all.
        Game game = Play.Battle("0 LX=0.04 RX=0.04", "wait 0.1");
        RobotClass bot = game.Bot(0);
        Assert.Equal(Vector3.zero, bot.GetComponent<Rigidbody>().velocity);

        // Full forward on the left stick and full right on the right stick for half a second
        // should turn the robot to a yaw between 175 and 190 degrees and bring its speed above 10.
        game.Input("0 LY=1 RX=1", "wait 0.5");
        Assert.InRange(bot.transform.rotation.eulerAngles.y, 175, 190);
        Assert.True(bot.GetComponent<Rigidbody>().velocity.magnitude > 10);
        Assert.Equal(7, bot.animController.GetFloat("Walk"), 3);

        // Each line replaces everything the pad holds, so "0 RB" drops LB. LB followed by RB gives
        // one Boost clone; a second appears only after an empty "0" line releases the pad and RB
        // is pressed again.
        game.Input("0 LB", "wait 0.1", "0 RB", "wait 1.2");
        Assert.Equal(1, Play.Count("Boost(Clone)"));
        game.Input("0", "wait 0.1", "0 RB", "wait 0.1");
        Assert.Equal(2, Play.Count("Boost(Clone)"));
    }

    [Fact]
    public void TriggerFiresABulletThatFliesAndGoes()
    {
        // One RT press held for 0.2 s and then released should fire exactly one bullet; Bullet()
        // would throw if there were more.
        Game game = Play.Battle("0 RT", "wait 0.2", "0");
        RobotClass bot = game.Bot(0);
        DamageClass bullet = Bullet();
        Assert.Equal(10, bullet.Damage);
        Assert.Same(bot, bullet.robot);
        // One shot from a full clip of 10 leaves 9.
        Assert.Equal(9, bot.FindWeapon(RightArm).CurrentAmmo);
        Assert.Equal(1, Play.Count("Muzzle(Clone)"));
        Assert.True(game.Pads[0].RightMotor > 0.3f);

        // In 0.1 s the bullet should move 5 units along the robot's forward, which is 50 units a
        // second. Positions are compared as strings, so only to Vector3's two-decimal formatting.
        Vector3 start = bullet.transform.position;
        game.Input("wait 0.1");
        Assert.Equal((start + bot.transform.forward * 5).ToString(), bullet.transform.position.ToString());
        game.Input("wait 5");
        // Assert.False relies on a destroyed engine object converting to false, so this checks the
        // bullet was destroyed within the 5 s.
        Assert.False(bullet);
        game.Input("0 RT", "wait 0.1", "0");
        // The second bullet gets OnCollisionEnter directly with a new object tagged Obstacle, and
        // one 0.02 s step later no Bullet clone is left.
        Bullet().gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = new GameObject("Wall") { tag = "Obstacle" } });
        game.Input("wait 0.02");
        Assert.Equal(0, Play.Count("Bullet(Clone)"));

        // Of the four arguments, the test checks only that 15 becomes DamageAmount and 4 the
        // current ammo.
        bot.FindWeapon(RightArm).Initialize(15, 1, 4, 0.5f);
        Assert.Equal(4, bot.FindWeapon(RightArm).CurrentAmmo);
        Assert.Equal(15, bot.FindWeapon(RightArm).DamageAmount);
    }

    [Fact]
    public void AnEmptyClipReloadsOnlyAfterTheCooldown()
    {
        Game game = Play.Battle("0 LT");
        WeaponClass weapon = game.Bot(0).FindWeapon(LeftArm);
        // LT stays held for the whole loop, which steps 0.02 s at a time until the left clip is
        // empty.
        while (weapon.CurrentAmmo > 0)
            game.Input("wait 0.02");
        // Ammo is still 0 about 1.92 s after the clip ran dry and back to 10 by about 2.12 s,
        // which brackets the reload cooldown.
        game.Input("wait 0.02", "0", "wait 1.9");
        Assert.Equal(0, weapon.CurrentAmmo);
        game.Input("wait 0.2");
        Assert.Equal(10, weapon.CurrentAmmo);
    }

    [Fact]
    public void MeleeArmsItsHitboxUntilAHitOrThreeSeconds()
    {
        Game game = MeleeBattle().Input("1 LT", "wait 0.5", "1");
        // The hitbox is taken to be the melee weapon's first child.
        GameObject hitbox = game.Bot(1).FindWeapon(LeftArm).transform.GetChild(0).gameObject;
        Assert.True(hitbox.GetComponent<Collider>().enabled);
        Assert.Equal(20, hitbox.GetComponent<DamageClass>().Damage);
        Assert.True(game.Bot(1).animController.GetBool("LeftPunch"));
        // A melee arm is expected to show no ammo readout.
        Assert.Equal(string.Empty, Label(game.Bot(1).HUD.weaponAmmoGaugeLeft).text);

        // The 20-point hit should leave bot 0's core at 40 and switch the hitbox off at once,
        // without waiting out its time.
        game.Input("hit 1 0 Core");
        Assert.Equal(40, game.Bot(0).FindPart(Core).CurrentHealth);
        Assert.False(hitbox.GetComponent<Collider>().enabled);

        // With no hit landed, the hitbox is on 1.2 s after the new press and off 2.7 s after it.
        game.Input("1 LT", "wait 1.2", "1");
        Assert.True(hitbox.GetComponent<Collider>().enabled);
        game.Input("wait 1.5");
        Assert.False(hitbox.GetComponent<Collider>().enabled);
    }

    [Fact]
    public void AnOfflineRangedArmFallsBackToAWeakMeleeHit()
    {
        Game game = Play.Battle();
        // Damaged(50) is enough to take an arm offline (see the right arm below). The ranged left
        // arm then answers LT with a 5-damage melee hitbox and fires no bullet.
        game.Bot(0).FindPart(LeftArm).Damaged(50);
        game.Input("0 LT", "wait 0.5");
        DamageClass hitbox = game.Bot(0).FindWeapon(LeftArm).GetComponentInChildren<DamageClass>();
        Assert.True(hitbox.GetComponent<Collider>().enabled);
        Assert.Equal(5, hitbox.Damage);
        Assert.Equal(0, Play.Count("Bullet(Clone)"));
    }

    [Fact]
    public void HitsLowerHealthUntilPartsGo()
    {
        // Bot 0's bullet is made to hit bot 1's head, and one 0.02 s step lets the hit resolve.
        // The 10-point bullet takes the head from 40 to 30.
        Game game = Play.Battle("0 RT", "wait 0.2", "0", "hit 0 1 Head", "wait 0.02");
        RobotClass bot = game.Bot(1);
        Assert.Equal(30, bot.FindPart(Head).CurrentHealth);
        Assert.Equal(1, Play.Count("Hit(Clone)"));
        Assert.InRange(game.Pads[1].LeftMotor, 0.6f, 0.67f);
        Assert.Equal("80%", Label(bot.HUD.headGauge).text);
        Assert.Equal("9 / 10", Label(game.Bot(0).HUD.weaponAmmoGaugeRight).text);

        // Damaged(30) empties what is left of the head, and the robot's HUD is expected to hide.
        bot.FindPart(Head).Damaged(30);
        Assert.False(bot.HUD.gameObject.activeSelf);
        bot.FindPart(RightArm).Damaged(50);
        Assert.False(bot.FindPart(RightArm).IsOnline());
        // The head is already gone here, so this checks where damage to a destroyed part ends up.
        bot.FindPart(Head).Damaged(10);
        Assert.Equal(50, bot.FindPart(Core).CurrentHealth);

        // Taking the core to 0 ends the robot: the test expects its controls off, the death
        // animation flag, one explosion, its arrow marker hidden and its removal from the active
        // players.
        bot.FindPart(Core).Damaged(50);
        Assert.False(bot.GetComponent<Controls>().enabledControls);
        Assert.True(bot.animController.GetBool("OnDeath"));
        Assert.Equal(1, Play.Count("Explosion(Clone)"));
        Assert.False(bot.transform.Find("ArrowCanvas").GetChild(0).gameObject.activeSelf);
        Assert.DoesNotContain(bot, game.Manager.activePlayers);
    }

    [Fact]
    public void DamageIgnoresItsOwnRobotAndHitsAnythingElse()
    {
        // Here bot 0's bullet hits bot 0's own head, so the head stays at 40 and the bullet is
        // still there for Bullet() to find.
        Game game = Play.Battle("0 RT", "wait 0.2", "0", "hit 0 0 Head", "wait 0.02");
        Assert.Equal(40, game.Bot(0).FindPart(Head).CurrentHealth);
        DamageClass bullet = Bullet();

        // A plain object with a Collider entering the bullet's trigger is expected to destroy the
        // bullet after one step.
        bullet.gameObject.SendMessage("OnTriggerEnter", new GameObject("Wall", typeof(Collider)).GetComponent<Collider>());
        game.Input("wait 0.02");
        Assert.False(bullet);
    }

    [Fact]
    public void DestroyedLegsHalveTheDrivingForce()
    {
        Game game = Play.Battle("0 LY=1", "wait 0.1");
        Rigidbody body = game.Bot(0).GetComponent<Rigidbody>();
        float before = body.velocity.magnitude;
        game.Input("wait 0.1");
        // Measuring the speed gained over one step, rather than the speed itself, leaves out what
        // the robot already had from the first 0.1 s.
        float full = body.velocity.magnitude - before;

        game.Bot(0).FindPart(Legs).Damaged(50);
        before = body.velocity.magnitude;
        game.Input("wait 0.1");
        // After Damaged(50) on the legs, the gain over the same 0.1 s should be half, to three
        // decimal places.
        Assert.Equal(full / 2, body.velocity.magnitude - before, 3);
    }

    [Fact]
    public void VibrationFadesOverASecond()
    {
        Game game = Play.Battle();
        Controls controls = game.Bot(0).GetComponent<Controls>();
        controls.SetVibration(1, 0.5f);
        // The zero call comes right after the first one; the left motor is still expected to read
        // 0.5 half a second later and 0 by 1.1 s.
        controls.SetVibration(0, 0);
        game.Input("wait 0.5");
        Assert.Equal(0.5f, game.Pads[0].LeftMotor, 2);
        Assert.Equal(0, game.Pads[0].RightMotor, 2);
        game.Input("wait 0.6");
        Assert.Equal(0, game.Pads[0].LeftMotor);
    }

    [Fact]
    public void LastRobotStandingWinsAndTheLobbyLoads()
    {
        Game game = Play.Battle("wait 0.1");
        // The exact text depends on the waits in Play.Battle and this one, so changing either
        // changes this string.
        Assert.Equal("1199.82", game.Manager.timer.text);

        // Damaged(60) on bot 0's core ends it. One 0.02 s step later both end panels are set, and
        // the winner's controls are off too.
        game.Bot(0).FindPart(Core).Damaged(60);
        game.Input("wait 0.02");
        Assert.Equal("Victory", EndImage(game.Bot(1)));
        Assert.Equal("Defeat", EndImage(game.Bot(0)));
        Assert.False(game.Bot(1).GetComponent<Controls>().enabledControls);

        // Ten seconds after the end, scene 0 is expected to be active and no robots left.
        game.Input("wait 10");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.Empty(game.Robots);
    }

    [Fact]
    public void TimeOutGivesTheHealthiestRobotLeftTheWin()
    {
        // Three pads join and ready. Bot 0 then loses its core and bot 2 takes 10 on its head, so
        // at time-out the untouched bot 1 is the healthiest and the only Victory.
        Game game = Play.Lobby("0 A", "1 A", "2 A", "wait 0.1", "0 Start", "1 Start", "2 Start", "wait 0.1");
        game.Bot(0).FindPart(Core).Damaged(60);
        game.Bot(2).FindPart(Head).Damaged(10);
        // Setting the remaining time to 0.01 s makes the next 0.02 s wait run it out.
        game.Manager.gameTimer = 0.01f;
        game.Input("wait 0.02");
        Assert.Equal(new[] { "Defeat", "Victory", "Defeat" }, Enumerable.Range(0, 3).Select(i => EndImage(game.Bot(i))));
    }

    [Fact]
    public void TimeOutWithEqualHealthIsADraw()
    {
        Game game = Play.Battle();
        // Both robots are unharmed, so time-out gives no winner and each shows Defeat.
        game.Manager.gameTimer = 0.01f;
        game.Input("wait 0.02");
        Assert.Equal("Defeat", EndImage(game.Bot(0)));
        Assert.Equal("Defeat", EndImage(game.Bot(1)));
    }
}
