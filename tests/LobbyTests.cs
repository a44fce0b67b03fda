/*
 * Checks the lobby: pads joining with A and leaving with B, split-screen camera rectangles, part
 * swapping by stick with the customisation sliders following, selection that wraps, and the start
 * of battle once every joined robot is ready. Each test runs Play.Lobby with pad lines and then
 * inspects robots, cameras and sliders.
 */
using UnityEngine;
using Xunit;
using static RobotClass.PartType;

public class LobbyTests
{
    [Fact]
    public void PadsJoinAndLeave()
    {
        Game game = Play.Lobby("0 A", "1 A", "wait 0.1");
        RobotClass first = game.Bot(0), second = game.Bot(1);
        // With two robots, pad 0 gets the top half of the viewport and pad 1 the bottom half,
        // since viewport y of 0.5 is the upper half.
        Assert.Equal("(-10.00, 0.00, 10.00)", first.transform.position.ToString());
        Assert.Equal("Robot1Head(Clone)", first.FindPart(Head).name);
        Assert.True(first.camMenu.gameObject.activeSelf);
        Assert.False(first.camBattle.gameObject.activeSelf);
        Assert.Equal(new Rect(0, 0.5f, 1, 0.5f), first.camMenu.rect);
        Assert.Equal(new Rect(0, 0, 1, 0.5f), second.camMenu.rect);

        // Pad 1 pressing B leaves, and the remaining robot's menu camera then fills the screen.
        game.Input("1 B", "0", "wait 0.1");
        Assert.Single(game.Robots);
        Assert.Equal(new Rect(0, 0, 1, 1), first.camMenu.rect);
    }

    [Fact]
    public void SticksSwapPartsAndTheSlidersFollow()
    {
        // Two separate down-flicks, each followed by a release, move the selection to the left
        // arm, which the LX=1 below then swaps.
        Game game = Play.Lobby("0 A", "wait 0.1", "0 LY=-1", "wait 0.1", "0", "wait 0.1", "0 LY=-1", "wait 0.1", "0", "wait 0.1");
        RobotClass bot = game.Bot(0);
        CustomScript custom = bot.GetComponentInChildren<CustomScript>();
        GameObject oldArm = bot.FindPart(LeftArm).gameObject;
        Assert.Equal(0.5f, custom.LeftWeaponDmg.value);

        game.Input("0 LX=1", "wait 0.1");
        Assert.Equal("Robot2ForeArm(Clone)", bot.FindPart(LeftArm).name);
        Assert.Equal(WeaponClass.WeaponType.Melee, bot.FindWeapon(LeftArm).weaponType);
        Assert.False(oldArm);
        // One Robot1UpperArm clone remains, the right arm's, so the swap replaced all of the left
        // arm's pieces.
        Assert.Equal(1, Play.Count("Robot1UpperArm(Clone)"));
        Assert.Equal(1f, custom.LeftWeaponDmg.value);
        Assert.Equal(0.5f, custom.RightWeaponDmg.value);
        // Sliders are normalised: health 300 of 600 gives 0.5, and weight 6 of 15 gives 0.4 to
        // three places.
        Assert.Equal(300 / 600f, custom.MainHP.value);
        Assert.Equal(6 / 15f, custom.MainWeight.value, 3);
    }

    [Fact]
    public void SelectionWrapsBothWays()
    {
        // From Robot1, one left-flick wraps to Robot2, and one right-flick then wraps forward to
        // Robot1 again.
        Game game = Play.Lobby("0 A", "wait 0.1", "0 LX=-1", "wait 0.1", "0", "wait 0.1");
        RobotClass bot = game.Bot(0);
        Assert.Equal("Robot2Head(Clone)", bot.FindPart(Head).name);

        game.Input("0 LX=1", "wait 0.1", "0", "wait 0.1");
        Assert.Equal("Robot1Head(Clone)", bot.FindPart(Head).name);

        // An up-flick from the head wraps the selection to the legs, and the Robot2 pelvis brings
        // 5 body parts.
        game.Input("0 LY=1", "wait 0.1", "0", "wait 0.1", "0 LX=1", "wait 0.1");
        Assert.Equal("Robot2Pelvis(Clone)", bot.FindPart(Legs).name);
        Assert.Equal(5, bot.FindPart(Legs).bodyParts.Count);
    }

    [Fact]
    public void BattleStartsWhenEveryJoinedRobotIsReady()
    {
        // Pad 2 has joined but released instead of pressing Start, so while it is unready the
        // battle must not begin.
        Game game = Play.Lobby("0 A", "1 A", "2 A", "wait 0.1", "0 Start", "1 Start", "2", "wait 0.1");
        Assert.False(game.Manager.inCombat);

        // Once pad 2 leaves with B, everyone still joined is ready, so the battle starts with 2
        // players. Cameras switch to battle, the lobby hides and the timer shows.
        game.Input("2 B", "wait 0.1");
        RobotClass bot = game.Bot(0);
        Assert.True(bot.camBattle.gameObject.activeSelf);
        Assert.False(bot.camMenu.gameObject.activeSelf);
        Assert.Equal(new Rect(0, 0.5f, 1, 0.5f), bot.camBattle.rect);
        Assert.True(bot.GetComponent<Controls>().enabledControls);
        Assert.True(bot.animController.GetBool("OnStart"));
        Assert.Equal(70, bot.speed);
        Assert.False(game.Lobby.gameObject.activeInHierarchy);
        Assert.Equal(2, game.Manager.activePlayers.Count);
        Assert.True(game.Manager.timer.gameObject.activeSelf);
    }
}
