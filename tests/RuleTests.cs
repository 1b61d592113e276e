/*
 * Places the Green and Red players in level1_2 and queries CollisionAnalysis probes on each side,
 * which report level ground and other solids as separate answers. ControlManager tests check that
 * each player reads its own numbered axes and joystick buttons.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The probes of CollisionAnalysis and the controls of ControlManager.
/// </summary>
public class RuleTests {

    [Fact]
    public void ProbesTellGroundFromOtherSolidsOnEachSide()
    {
        Host.Load("level1_2");
        CollisionAnalysis green = Host.Get<CollisionAnalysis>("Green");
        Transform red = GameObject.Find("Red").transform;
        Assert.True(green.IsGroundDown());
        Assert.False(green.IsGroundRight() || green.IsRightOccupied() || green.IsGroundUp() || green.IsUpOccupied());

        red.position = new Vector3(-7, -3, 0);
        // Red moved against Green's right side counts as occupied but not as ground.
        Assert.True(green.IsRightOccupied());
        Assert.False(green.IsGroundRight());

        green.transform.position = new Vector3(-11.5f, -3, 0);
        // Next to the level's left edge the same split reverses: ground, but not occupied.
        Assert.True(green.IsGroundLeft());
        Assert.False(green.IsLeftOccupied());

        green.transform.position = new Vector3(0, -1.6f, 0);
        red.position = new Vector3(0, -2.7f, 0);
        Assert.True(green.IsGroundUp());
        // Green raised with Red beneath it sees ground above and Red as occupying below.
        Assert.True(green.IsDownOccupied());
        Assert.False(green.IsGroundDown() || green.IsUpOccupied());
    }

    [Fact]
    public void ProbesLeaveOutThePlayersOwnCollidersAndTriggers()
    {
        Host.Load("level1_2");
        CollisionAnalysis green = Host.Get<CollisionAnalysis>("Green");
        green.transform.position = new Vector3(-10, -1.9f, 0);
        Assert.False(green.IsDownOccupied());

        // Enlarging Green's own collider must not make any side report occupied.
        green.GetComponent<PolygonCollider2D>().size = new Vector2(2.5f, 2.5f);
        green.transform.position = new Vector3(-8, 0, 0);
        Assert.False(green.IsLeftOccupied() || green.IsRightOccupied() || green.IsUpOccupied() || green.IsDownOccupied());
    }

    [Fact]
    public void EachPlayerReadsItsOwnStickAndButtons()
    {
        Host.Load("level1_2");
        ControlManager green = Host.Get<ControlManager>("Green");
        ControlManager red = Host.Get<ControlManager>("Red");
        Host.Run("axis Horizontal2 0.5", "axis Vertical2 -1");
        Assert.Equal(0, green.Horizontal());
        // Only Red follows the Horizontal2 axis, so Green reads zero.
        Assert.Equal(.5f, red.Horizontal());
        Assert.Equal(-1, red.Vertical());
        // Red's jump and shoot map to buttons 0 and 2 of joystick 2.
        Assert.Equal(KeyCode.Joystick2Button0, red.JumpButton());
        Assert.Equal(KeyCode.Joystick2Button2, red.ShootButton());
    }
}
