/*
 * Checks the generated level after the game scene has loaded and run its first frame. The tests
 * look only at active objects, move time forward with Engine.Run, and send key and axis input.
 * They cover the room layout, the barriers that seal a room while it still has enemies, the portal
 * that carries PlayerManager values into a new level, and how the death-effect pool hands out and
 * takes back objects.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 2, 3, 4 and 21: level generation, room lock, portal to the next level, object pools.</summary>
public class LevelTests : Play
{
    [Fact]
    public void LevelHasSpecialRoomsNormalRoomsWithEnemiesAndTheHeroInTheBirthRoom()
    {
        HeroControl hero = StartGame();
        RoomTrigger[] rooms = All<RoomTrigger>().ToArray();
        Assert.InRange(rooms.Length, 4, 6);
        // Assert.Single hands back the one boss room, so it can be compared with the room that
        // holds the only BossFSM.
        RoomTrigger bossRoom = Assert.Single(rooms, r => r.IsBossRoom);
        Assert.Equal(bossRoom, Assert.Single(All<BossFSM>()).gameObject.GetComponentInParent<RoomTrigger>());
        Assert.Equal(4, Engine.Objects.Count(o => o.name == "Prop9(Clone)"));
        foreach (RoomTrigger room in rooms.Where(r => !r.IsBossRoom))
        {
            // Each non-boss room holds either 4 or 6 enemies, and Enemiescut must equal the number
            // of its children tagged Enemy.
            Assert.Contains(room.Enemiescut, new[] { 4, 6 });
            Assert.Equal(room.Enemiescut, room.transform.Children().Count(c => c.CompareTag("Enemy")));
            Assert.True(room.Upstreet || room.Downstreet || room.Leftstreet || room.Rightstreet);
        }
        Assert.Single(All<BusinessMan>());
        Assert.Equal(1, All<TreaSureChest>().Count() + All<ChestEnemyFSM>().Count());
        GameObject tips = Assert.Single(Engine.Objects, o => o.name == "ControlTips(Clone)");
        // The hero starts one unit above the control tips object.
        Assert.Equal(tips.transform.position + Vector3.up, hero.transform.position);
        Assert.Equal(65, All<UnityEngine.Experimental.Rendering.Universal.Light2D>().Count());
        Assert.Contains(Engine.Objects, o => o.name == "Sea(Clone)");
        Assert.Contains(Engine.Objects, o => o.CompareTag("Wall") && o.transform.parent.gameObject.name == "WallComposite");
        NoErrors();
    }

    [Fact]
    public void EnteringARoomSealsItsExitsUntilItsEnemiesAreDead()
    {
        HeroControl hero = StartGame();
        // A room with a left or right street is picked so that the hero can later be pushed
        // sideways against that exit.
        RoomTrigger room = All<RoomTrigger>().First(r => !r.IsBossRoom && (r.Leftstreet || r.Rightstreet));
        int exits = new[] { room.Upstreet, room.Downstreet, room.Leftstreet, room.Rightstreet }.Count(e => e);
        hero.transform.position = room.transform.position;
        Engine.Run(1);
        GameObject[] barriers = Manager.HinderComposite.transform.Children().ToArray();
        // Every open exit should raise three active barriers, so a room with two exits gives six.
        Assert.Equal(3 * exits, barriers.Count(b => b.activeSelf));
        // side is -1 for a left street and +1 otherwise. The hero is placed 4 units short of
        // Distance on that side and 3.1 units up, then held against the exit for 1.5 seconds.
        int side = room.Leftstreet ? -1 : 1;
        hero.transform.position = room.transform.position + new Vector3(side * (room.Distance - 4), 3.1f);
        Input.SetAxis("Horizontal", side);
        Engine.Run(1.5f);
        Input.SetAxis("Horizontal", 0);
        // The hero must still be between the room centre and Distance, which shows the barrier
        // stopped them.
        Assert.InRange(side * (hero.transform.position.x - room.transform.position.x), 0, room.Distance);
        // ToArray takes the enemy list before any message is sent, so changes to the children
        // during the loop do not disturb it. HealthChange with 100 is how these tests kill an
        // enemy.
        foreach (GameObject enemy in room.transform.Children().Where(c => c.CompareTag("Enemy")).ToArray())
            enemy.SendMessage("HealthChange", 100);
        Engine.Run(1);
        Assert.Equal(0, room.Enemiescut);
        Assert.All(barriers, b => Assert.False(b.activeSelf));
        // Clearing the room may leave at most one BloodPots.
        Assert.InRange(All<BloodPots>().Count(), 0, 1);
        NoErrors();
    }

    [Fact]
    public void ARoomClearedBeforeTheHeroComesInStaysOpen()
    {
        HeroControl hero = StartGame();
        RoomTrigger room = All<RoomTrigger>().First(r => !r.IsBossRoom);
        foreach (GameObject enemy in room.transform.Children().Where(c => c.CompareTag("Enemy")).ToArray())
            enemy.SendMessage("HealthChange", 100);
        Engine.Run(1);
        hero.transform.position = room.transform.position;
        Engine.Run(1);
        Assert.DoesNotContain(Manager.HinderComposite.transform.Children(), b => b.activeSelf);
    }

    [Fact]
    public void ThePortalOfTheClearedBossRoomCarriesCoinsHealthAndPowerUpsToANewLevel()
    {
        HeroControl hero = StartGame();
        BossFSM boss = Find<BossFSM>();
        RoomTrigger bossRoom = boss.gameObject.GetComponentInParent<RoomTrigger>();
        boss.SendMessage("HealthChange", 100);
        // Three seconds after the boss is killed, a portal should stand at the boss room's
        // position.
        Engine.Run(3);
        portal gate = Find<portal>();
        Assert.Equal(bossRoom.transform.position, gate.transform.position);
        hero.transform.position = gate.transform.position;
        // These values are set just before the hero uses the portal, so the test can see them
        // survive the change of level.
        Manager.Money = 42;
        Manager.HeroHealth = 4;
        Manager.IsLaser = true;
        Engine.Step();
        Assert.True(gate.Interact.activeSelf);
        Key(KeyCode.E);
        // Pressing E stores State 1 and shows the load screen. A tenth of a second later, the boss
        // no longer sits under a PlayerManager and a different portal is found.
        Assert.Equal(1, PlayerPrefs.GetInt("State"));
        Assert.True(gate.LoadScreen.activeSelf);
        Engine.Run(0.1f);
        Assert.Null(boss.gameObject.GetComponentInParent<PlayerManager>());
        Assert.NotEqual(gate, Find<portal>());
        Assert.Equal(42, Manager.Money);
        Assert.Equal(4, Manager.HeroHealth);
        Assert.True(Manager.IsLaser);
        // Four active hearts match the HeroHealth of 4 carried over.
        Assert.Equal(4, Find<HeartUI>().HeartGrop.Count(h => h.activeSelf));
        NoErrors();
    }

    [Fact]
    public void PoolsPrewarmReuseGrowAndReturnInTime()
    {
        StartGame();
        ObjecPool pool = Manager.DeadVFXPool;
        // The pool starts with 4 objects. Five spawns use all four, starting with pool[0], and
        // then add a new one placed at (4, 2).
        Assert.Equal(4, pool.pool.Count);
        GameObject first = pool.pool[0];
        GameObject[] spawned = Enumerable.Range(0, 5).Select(i => pool.SpawnObject(new Vector3(i, 2), Quaternion.identity)).ToArray();
        Assert.Equal(first, spawned[0]);
        Assert.Equal(new Vector3(4, 2), spawned[4].transform.position);
        Assert.All(spawned, s => Assert.True(s.activeSelf));
        pool.ReturnObject(spawned[0]);
        Assert.False(spawned[0].activeSelf);
        // ReturnObject turns the object off and puts it back, so the pool holds exactly that one
        // object.
        Assert.Equal(spawned[0], Assert.Single(pool.pool));
        // A timed return of 1 second leaves the object active at 0.9 seconds and turns it off by
        // 1.1, after which the pool holds two.
        pool.ReturnObjectForTime(spawned[1], 1);
        Engine.Run(0.9f);
        Assert.True(spawned[1].activeSelf);
        Engine.Run(0.2f);
        Assert.False(spawned[1].activeSelf);
        Assert.Equal(2, pool.pool.Count);
    }
}
