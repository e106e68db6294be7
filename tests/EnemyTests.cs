using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests : GameTest
{
    [Fact]
    public void PathRequestsAreServedInOrderAroundTheWall()
    {
        Play();
        Vector3[] around = null, straight = null, blocked = null;
        bool aroundFound = false, blockedFound = true;
        PathRequestManager.RequestPath(new Vector3(2, 0), new Vector3(6, 0), (path, found) => { around = path; aroundFound = found; });
        PathRequestManager.RequestPath(new Vector3(2, 0), new Vector3(2, -8), (path, found) => straight = path);
        PathRequestManager.RequestPath(new Vector3(2, 0), new Vector3(4, 0), (path, found) => { blocked = path; blockedFound = found; });
        Host.Step(0.02f, 2);
        Assert.NotNull(around);
        Assert.Null(blocked);
        Host.Step(0.02f, 4);

        Assert.True(aroundFound);
        Assert.Contains(around, w => Math.Abs(w.y) > 4);
        Assert.DoesNotContain(around, w => w.x > 3 && w.x < 5 && Math.Abs(w.y) < 4.5f);
        Assert.All(straight, w => Assert.Equal(2.5f, w.x));
        Assert.True(straight.Last().y < -5);
        Assert.False(blockedFound);
        Assert.Empty(blocked);
    }
}
