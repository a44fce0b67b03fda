/*
 * Checks the quick-start scene's robots and cameras, the follow camera tracking its robot, and the
 * wheel scene's arrow-key spin with its _MotionAmount material value. Each scene is loaded through
 * Game.Load and driven by Play's input lines.
 */
using UnityEngine;
using Xunit;

public class SceneTests
{
    [Fact]
    public void QuickStartGivesEachLongJoystickNameARobot()
    {
        // Of the five joystick names, only the two long "Controller" names are expected to get
        // robots, as bots 0 and 1.
        Game game = Game.Load("quick", "Pad One Controller", "Joy", "", "", "Pad Two Controller").Input("wait 0.02");
        RobotClass first = game.Bot(0), second = game.Bot(1);
        Assert.Equal(2, System.Linq.Enumerable.Count(game.Robots));
        Assert.Equal("(10.00, 0.00, 10.00)", second.transform.position.ToString());
        Assert.Equal(new Rect(0, 0.5f, 1, 0.5f), first.camBattle.rect);
        Assert.Equal(new Rect(0, 0, 1, 0.5f), second.camBattle.rect);
        Assert.True(first.camBattle.enabled);
        Assert.False(first.camMenu.enabled);
    }

    [Fact]
    public void FollowCameraMovesWithItsTarget()
    {
        Game game = Play.Battle("0 LY=1", "wait 0.2");
        Transform robot = game.Bot(0).transform, camera = game.Follow.transform;
        Vector3 robotStart = robot.position, cameraStart = camera.position;
        game.Input("wait 0.1");
        // Over 0.1 s the camera should move by exactly the robot's displacement, to two decimals,
        // and keep facing it within a cosine of 0.99.
        Assert.Equal((cameraStart + robot.position - robotStart).ToString(), camera.position.ToString());
        Assert.True(Vector3.Dot(camera.forward, (robot.position - camera.position).normalized) > 0.99f);
    }

    [Fact]
    public void ArrowKeysSpinTheWheelAndTheMotionAmountFollows()
    {
        Game game = Game.Load("wheel").Input("keys UpArrow", "wait 1");
        Rigidbody body = game.Wheel.GetComponent<Rigidbody>();
        Material material = game.Wheel.motionVectorRenderer.material;
        int amount = Shader.PropertyToID("_MotionAmount");
        // Angular velocity is in radians per second about negative x. One second of UpArrow should
        // give 10 and a _MotionAmount of 0.1, and 2 s more should bring the amount to 0.25.
        Assert.Equal(10, -body.angularVelocity.x, 1);
        Assert.Equal(0.1f, material.GetFloat(amount), 2);

        game.Input("wait 2");
        Assert.Equal(0.25f, material.GetFloat(amount));
        game.Input("keys DownArrow", "wait 1");
        Assert.Equal(20, -body.angularVelocity.x, 1);
    }
}
