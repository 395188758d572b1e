/*
 * Touches each platform object in the level with the player and checks the resulting Rigidbody2D
 * velocities, gravity scales, colliders, transforms and log lines. Layer 9 is the player's layer
 * here, and switching the player to layer 0 shows which platforms ignore other bodies.
 */
using UnityEngine;
using Xunit;

public class PlatformTests : Played
{
    Rigidbody2D Body => level.player.GetComponent<Rigidbody2D>();

    [Fact]
    public void BounceLaunchesOnlyAFallingLayer9Body()
    {
        // A body falling even slightly is launched upward at 15, and its x speed of 10 is kept.
        Body.velocity = new Vector2(10f, -0.1f);
        level.Touch(level.bounce);
        Assert.Equal(new Vector2(10f, 15f), Body.velocity);
        // A body already rising keeps its vertical speed.
        Body.velocity = new Vector2(10f, 2f);
        level.Touch(level.bounce);
        Assert.Equal(2f, Body.velocity.y);
        level.player.layer = 0;
        Body.velocity = new Vector2(10f, -5f);
        level.Touch(level.bounce);
        Assert.Equal(-5f, Body.velocity.y);
    }

    [Fact]
    public void JumpPadSetsTheJumpSpeedAndGravity()
    {
        Body.velocity = new Vector2(10f, -3f);
        // The jump pad replaces the falling speed with 12 whatever the body was doing, keeps the x
        // speed and sets gravity to 2.
        level.Touch(level.jumpOnTouch);
        Assert.Equal(new Vector2(10f, 12f), Body.velocity);
        Assert.Equal(2f, Body.gravityScale);
    }

    [Fact]
    public void FallingBridgeDropsItsBricksAndIsBackThreeSecondsLater()
    {
        var fall = level.fallOnTouch;
        var start = fall.rb1.transform.position;
        level.Touch(fall);
        Assert.False(fall.bridge.GetComponent<BoxCollider2D>().enabled);
        Assert.True(fall.rb2.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal((1f, 1f), (fall.rb1.gravityScale, fall.rb2.gravityScale));
        // The brick is moved, spun and set falling so that the later checks can show the reset
        // undoes each of these.
        fall.rb1.transform.position = new Vector3(39f, -20f, 0f);
        fall.rb1.velocity = new Vector2(0f, -9f);
        fall.rb1.angularVelocity = 30f;
        fall.rb1.transform.Rotate(new Vector3(0f, 0f, 45f));
        // At 2.9 s the bridge collider is still off, and by 3.1 s it is back.
        Level.Play(2.9f);
        Assert.False(fall.bridge.GetComponent<BoxCollider2D>().enabled);
        Level.Play(0.2f);
        Assert.True(fall.bridge.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal(start, fall.rb1.transform.position);
        // The reset zeroes the brick's vertical speed, spin and rotation, returns the second
        // brick's gravity to 0 and disables the brick colliders again.
        Assert.Equal((0f, 0f, 0f, 0f), (fall.rb1.velocity.y, fall.rb1.angularVelocity, fall.rb1.transform.rotation.eulerAngles.z, fall.rb2.gravityScale));
        Assert.False(fall.rb1.GetComponent<BoxCollider2D>().enabled);
    }

    [Fact]
    public void FallThroughLogsOnlyForLayer9()
    {
        level.Touch(level.fallThroughPlatform);
        level.player.layer = 0;
        level.Touch(level.fallThroughPlatform);
        // Only the touch while the player is on layer 9 writes the log line.
        Assert.Equal(1, Logged("Sike Sukka !"));
    }

    [Fact]
    public void BecomeChildSitsOnThePlayerTurning7DegreesClockwiseEachTouch()
    {
        level.Touch(level.becomeChild);
        level.Touch(level.becomeChild);
        var crown = level.becomeChild.transform;
        Assert.Same(level.player.transform, crown.parent);
        Assert.Equal(new Vector3(0f, 1f, 0f), crown.localPosition);
        // Each touch rotates the object 7 degrees clockwise, so two touches give 360 − 14 = 346
        // degrees.
        Assert.Equal(346f, crown.rotation.eulerAngles.z, 3);
    }
}
