/*
 * Play-mode tests of enemy behaviour: the path request queue, and the state machines of the
 * zombie, the crawling zombie and the boss. Each test first uses AddTo to add objects to a floor
 * scene and Play to enter that floor. It then places the player directly and advances the Host
 * clock. Finally it asserts the active state, the position or the player's health at set points in
 * time. The player's light is toggled through GamePlayButtonControls.LightSwitch, and that toggle
 * decides whether the enemies cower.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests : GameTest
{
    [Fact]
    public void PathRequestsAreServedInOrderAroundTheWall()
    {
        // The "A*" object is moved before Play, so the scene is built with it at (2, 1).
        AddTo("Floor_01", () => GameObject.Find("A*").transform.position = new Vector3(2, 1));
        Play();
        Vector3[] around = null, straight = null, blocked = null, adjacent = null;
        // The flags start at the opposite of what is expected, so the later asserts show that the
        // callbacks wrote them.
        bool aroundFound = false, blockedFound = true;
        // Four requests are queued back to back. After the first two steps only the first has been
        // answered and the third has not, so requests are served one at a time in the order they
        // were made.
        PathRequestManager.RequestPath(new Vector3(2, 0), new Vector3(6, 0), (path, found) => { around = path; aroundFound = found; });
        PathRequestManager.RequestPath(new Vector3(2, 0), new Vector3(2, -8), (path, found) => straight = path);
        PathRequestManager.RequestPath(new Vector3(2, 0), new Vector3(4, 0), (path, found) => { blocked = path; blockedFound = found; });
        PathRequestManager.RequestPath(new Vector3(2, 0), new Vector3(2, -1), (path, found) => adjacent = path);
        Host.Step(0.02f, 2);
        Assert.NotNull(around);
        Assert.Null(blocked);
        Host.Step(0.02f, 4);

        Assert.True(aroundFound);
        Assert.Contains(around, w => Math.Abs(w.y) > 4);
        // No waypoint falls in the band 3 < x < 5, |y| < 4.5. Together with the check above for
        // |y| > 4, this shows the path leaves that band to go around it rather than through it.
        Assert.DoesNotContain(around, w => w.x > 3 && w.x < 5 && Math.Abs(w.y) < 4.5f);
        // Waypoints sit at cell centres, which is why a straight run from x = 2 lies along x =
        // 2.5.
        Assert.All(straight, w => Assert.Equal(2.5f, w.x));
        Assert.True(straight.Last().y < -5);
        // The request to (4, 0) reports no path and hands back an empty array, not null.
        Assert.False(blockedFound);
        Assert.Empty(blocked);
        Assert.Equal(new Vector3(2.5f, -0.5f), adjacent.Single());
        Assert.Equal(new Vector3(6.5f, 0.5f), around.Last());
    }

    /// <summary>
    /// Sets the player's transform directly rather than walking it, so the enemy reacts to the new
    /// position on the next step.
    /// </summary>
    static void Place(Vector3 position)
    {
        CharacterManager.instance.transform.position = position;
    }

    [Fact]
    public void ZombieChasesAttacksAndLosesThePlayer()
    {
        // A thin trigger strip along y = 6.5. Later asserts check which side of this line the
        // zombie ends up on.
        AddTo("Floor_01", () => Scenes.Add<BoxCollider2D>(Scenes.Make("Trigger", null, 8, 6.5f), c => { c.size = new Vector2(3, 0.2f); c.isTrigger = true; }));
        Play();
        // The light is switched first, the same call that ends cowering in the next test, so this
        // zombie chases instead of cowering.
        Find<GamePlayButtonControls>("Controls").LightSwitch();
        NZBehaviour zombie = Find<NZBehaviour>("Zombie");
        // Before any movement, collision avoidance contributes no steering.
        Assert.Equal(Vector3.zero, zombie.GetComponent<Enemy>().CollisionAvoidance());
        Place(new Vector3(8, 8.5f, -3));
        Host.Step();
        Assert.Equal(NZBehaviour.States.CHASE, zombie.activeState);
        Host.Run(1);
        Assert.Equal(NZBehaviour.States.ATTACK, zombie.activeState);
        Assert.True(zombie.transform.position.y > 6.5f);
        Host.Run(1);
        // After a second in ATTACK the player's health reads 90.
        Assert.Equal(90f, CharacterManager.instance.healthPoint);

        // With the player moved away below, the zombie leaves ATTACK and chases back down past y =
        // 6.5.
        Place(new Vector3(8, 1, -3));
        Host.Step();
        Assert.Equal(NZBehaviour.States.CHASE, zombie.activeState);
        Host.Run(1);
        Assert.True(zombie.transform.position.y < 6.5f);

        // The player is far from the zombie at (2, 0), and within six seconds the zombie gives up
        // and returns to IDLE.
        Place(new Vector3(2, 0, -3));
        Host.Run(6);
        Assert.Equal(NZBehaviour.States.IDLE, zombie.activeState);
    }

    [Fact]
    public void ZombieCowersFromTheFlashlightHidesInRoomLightAndFreezesInPause()
    {
        Play();
        NZBehaviour zombie = Find<NZBehaviour>("Zombie");
        Place(new Vector3(8, 8.5f, -3));
        // The player stands above the zombie and faces down, pointing the light at it, and this
        // alone puts it in COWER.
        CharacterManager.instance.direction = -Vector3.up;
        Host.Step();
        Assert.Equal(NZBehaviour.States.COWER, zombie.activeState);
        Assert.True(zombie.GetComponent<AudioSource>().isPlaying);
        Host.Run(0.5f);
        // While cowering the zombie backs away, dropping below y = 6 within half a second.
        Assert.True(zombie.transform.position.y < 6);
        Find<GamePlayButtonControls>("Controls").LightSwitch();
        // After the light goes out, COWER lasts past 0.8 s and has ended by 1.2 s.
        Host.Run(0.8f);
        Assert.Equal(NZBehaviour.States.COWER, zombie.activeState);
        Host.Run(0.4f);
        Assert.NotEqual(NZBehaviour.States.COWER, zombie.activeState);

        Place(new Vector3(-8, -8, -3));
        // A room-light prefab is placed on the zombie while the player is far away. Within a
        // second this drives the zombie into HIDE.
        GameObject overlay = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/RoomLight/Level1/Level1_RoomType1"), zombie.transform.position, Quaternion.identity);
        Host.Run(1);
        Assert.Equal(NZBehaviour.States.HIDE, zombie.activeState);
        UnityEngine.Object.Destroy(overlay);
        // HIDE continues for about two seconds after the overlay is destroyed: it still holds at
        // 1.9 s and has ended by 2.1 s.
        Host.Run(1.9f);
        Assert.Equal(NZBehaviour.States.HIDE, zombie.activeState);
        Host.Run(0.2f);
        Assert.Equal(NZBehaviour.States.IDLE, zombie.activeState);

        Place(new Vector3(8, 8.5f, -3));
        // While paused, the zombie neither moves nor leaves IDLE, even with the player back in
        // range.
        GameManager.instance.Pause();
        Vector3 position = zombie.transform.position;
        Host.Run(1);
        Assert.Equal(NZBehaviour.States.IDLE, zombie.activeState);
        Assert.Equal(position, zombie.transform.position);
    }

    [Fact]
    public void ChasingZombieWalksToThePlayerThenChasesAndAttacks()
    {
        AddTo("Floor_01", () =>
        {
            GameObject go = Scenes.Make("Crawler", null, -8, -8);
            go.transform.position = new Vector3(-8, -8, -3);
            Scenes.Enemy(go);
            // The crawler is assembled by hand, with one component for each state assigned to the
            // behaviour's slots.
            CZBehaviour crawler = go.AddComponent<CZBehaviour>();
            crawler.idle = go.AddComponent<CZIdle>();
            crawler.chase = go.AddComponent<ChaseState>();
            crawler.attack = go.AddComponent<AttackState>();
            crawler.hide = go.AddComponent<HideState>();
        });
        Play();
        Find<GamePlayButtonControls>("Controls").LightSwitch();
        CZBehaviour zombie = Find<CZBehaviour>("Crawler");
        Host.Run(1);
        Assert.Equal(CZBehaviour.States.IDLE, zombie.activeState);
        // In IDLE the animator's "State" integer is 1. The crawler has already moved up from y =
        // -8, toward the player.
        Assert.Equal(1, zombie.GetComponent<Animator>().GetInteger("State"));
        Assert.True(zombie.transform.position.y > -7.5f);
        Host.Run(6);
        Assert.Equal(CZBehaviour.States.ATTACK, zombie.activeState);
        Assert.True(CharacterManager.instance.healthPoint < 100);
    }

    [Fact]
    public void BossPatrolsChargesAtThePlayerAndStopsAtAWall()
    {
        Transform[] spawns = new Transform[2];
        AddTo("Floor_01", () =>
        {
            spawns[0] = Scenes.Make("Spawn 1").transform;
            spawns[0].position = new Vector3(-7, 8.5f, -3);
            spawns[1] = Scenes.Make("Spawn 2").transform;
            spawns[1].position = new Vector3(-1, 8.5f, -3);
            // The wall is 1 wide at x = 5 and spans x 4.5 to 5.5, on the obstacle layer.
            Scenes.Add<BoxCollider2D>(Scenes.Make("Wall", null, 5, 8.5f, Scenes.Obstacle), c => c.size = new Vector2(1, 3));
            LevelManager level = Find<LevelManager>("LevelManager");
            // spawnChance 100 makes the boss appear on the floor, at one of the two spawn points
            // set here.
            level.spawnChance = 100;
            level.bossSpawns = spawns;
        });
        Play();
        Find<GamePlayButtonControls>("Controls").LightSwitch();
        BossBehaviour boss = Find<BossBehaviour>("Boss Zombie(Clone)");
        IdleState idle = boss.GetComponent<IdleState>();
        Assert.Same(spawns, idle.patrolPoints);
        Assert.Contains(boss.transform.position, spawns.Select(s => s.position));
        Host.Run(3.6f);
        // After 3.6 s the boss has moved past x = -5 toward the second point, and the patrol index
        // is 1.
        Assert.Equal(1, idle.PatrolIndex);
        Assert.True(boss.transform.position.x > -5);

        boss.transform.position = new Vector3(-1, 8.5f, -3);
        // The boss is set facing right, with the player 3 units ahead, and this starts a charge
        // (RAMP).
        boss.GetComponent<Enemy>().view = Vector2.right;
        Place(new Vector3(2, 8.5f, -3));
        Host.Step();
        Assert.Equal(BossBehaviour.States.RAMP, boss.activeState);
        Host.Run(2);
        Assert.Equal(90f, CharacterManager.instance.healthPoint);
        Place(new Vector3(9.5f, 8.5f, -3));
        Host.Run(1);
        Assert.Equal(BossBehaviour.States.IDLE, boss.activeState);
        // Chasing the player behind the wall at 9.5, the boss halts short of it, between x = 3 and
        // 4.6, and drops back to IDLE.
        Assert.InRange(boss.transform.position.x, 3, 4.6f);

        boss.GetComponent<Enemy>().view = -Vector2.right;
        Place(boss.transform.position - new Vector3(2, 0, 0));
        CharacterManager.instance.direction = Vector3.right;
        // The light was switched at the start, and this second toggle brings the player's light
        // back. Facing the boss from 2 units away then makes it cower.
        Find<GamePlayButtonControls>("Controls").LightSwitch();
        Host.Step();
        Assert.Equal(BossBehaviour.States.COWER, boss.activeState);
    }
}
