/*
 * Checks enemy behaviour by driving the game one frame at a time and asserting on positions,
 * animator states, spawned bullets and room counters. Each test starts a game through the helpers
 * of the Play base class, often clears an enemy's room with Alone so only one enemy reacts, then
 * moves the hero and reads the results. RunUntil waits for a condition within a time limit, so
 * each test tolerates small timing differences in attack cycles. Tests end with NoErrors.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 12-16: green, wizard, chest and boss enemies, missiles, ghosts, enemy death and drops.</summary>
public class EnemyTests : Play
{
    /// <summary>Kills the other enemies of the enemy's room, so that it meets the hero alone.</summary>
    private static void Alone(MonoBehaviour enemy)
    {
        // ToArray takes the list of other enemies before any message is sent, so the loop works on
        // a fixed list even if a dying enemy leaves the room; 100 is used as a damage large enough
        // to kill.
        foreach (GameObject other in enemy.transform.parent.Children().Where(o => o.CompareTag("Enemy") && o != enemy.gameObject).ToArray())
            other.SendMessage("HealthChange", 100);
        // One step lets the killed enemies finish dying before the test starts watching.
        Engine.Step();
    }

    /// <summary>
    /// Checks the condition before each step and once more after the last, returning false only if
    /// it never held; with a frame time of 0.02 s, seconds 5 gives 250 steps.
    /// </summary>
    private static bool RunUntil(System.Func<bool> done, float seconds)
    {
        for (int i = 0; i < seconds / Engine.FrameTime; i++)
        {
            if (done()) return true;
            Engine.Step();
        }
        return done();
    }

    [Fact]
    public void GreenEnemyIdlesPatrolsChasesPullsAndHurtsTheHero()
    {
        HeroControl hero = StartGame();
        GreenEnemyFSM enemy = All<GreenEnemyFSM>().First();
        Alone(enemy);
        // The lone enemy starts idle; 1.1 s later it is expected to be walking, and 0.3 s after
        // that it has moved up and right by less than 5 units on each axis from where it started.
        Assert.Equal("Idle", enemy.animator.state);
        Vector3 site = enemy.parameter.InitialSite;
        Engine.Run(1.1f);
        Assert.Equal("Walk", enemy.animator.state);
        Engine.Run(0.3f);
        Vector3 away = enemy.transform.position - site;
        Assert.True(away.x > 0 && away.y > 0 && away.x < 5 && away.y < 5);
        // A hero 5 units away is expected to become the target within one step, and 30 units away
        // to be dropped.
        hero.transform.position = enemy.transform.position + new Vector3(5, 0);
        Engine.Step();
        Assert.Equal(hero.transform, enemy.parameter.HeroTarget);
        Assert.True(RunUntil(() => All<GreenEnemySkill>().Any(), 5));
        GreenEnemySkill pull = Find<GreenEnemySkill>();
        // The hero starts with 6 health, so any hit from the pull shows as less than 6.
        Assert.True(Manager.HeroHealth < 6);
        Engine.Run(0.6f);
        Assert.False(pull.gameObject.activeSelf);
        hero.transform.position = enemy.transform.position + new Vector3(30, 0);
        Engine.Step();
        Assert.Null(enemy.parameter.HeroTarget);
        NoErrors();
    }

    [Fact]
    public void WizardFiresThreeBulletsInAFanWithinSixUnits()
    {
        HeroControl hero = StartGame();
        WizardEnemyFSM wizard = All<WizardEnemyFSM>().First();
        Alone(wizard);
        // 5 units keeps the hero within the six-unit range named by the test.
        hero.transform.position = wizard.transform.position + new Vector3(5, 0);
        Assert.True(RunUntil(() => All<Bullet>().Count() == 3, 3));
        Vector2[] shots = All<Bullet>().Select(b => b.GetComponent<Rigidbody2D>().velocity).ToArray();
        float[] angles = shots.Select(v => Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg).OrderBy(a => a).ToArray();
        // Angles are sorted so neighbours can be compared; precision 0 means each gap must round
        // to 35 degrees, so 34.6 passes and 35.6 fails.
        Assert.Equal(35, angles[1] - angles[0], 0);
        Assert.Equal(35, angles[2] - angles[1], 0);
        // Velocity is compared per fixed step, so the expected magnitude is BulletSpeed times
        // fixedDeltaTime.
        Assert.All(shots, v => Assert.Equal(wizard.BulletSpeed * Time.fixedDeltaTime, v.magnitude, 1));
        NoErrors();
    }

    [Fact]
    public void ChestEnemyWakesOnEAndFiresSweepingVolleys()
    {
        HeroControl hero = StartGame();
        // EnemiesList[1] is used as the chest enemy, placed 1.5 units beside the hero so its
        // prompt shows after one step.
        GameObject made = Object.Instantiate(Find<mapCreat>().EnemiesList[1], hero.transform.position + new Vector3(1.5f, 0), Quaternion.identity);
        ChestEnemyFSM chest = made.GetComponent<ChestEnemyFSM>();
        Engine.Step();
        Assert.Equal("ChestEnemyPretend", chest.animator.state);
        Assert.True(chest.Interact.activeSelf);
        // Tests elsewhere show HitPause sets timeScale to 0, so pressing E here checks that waking
        // still works while time is stopped.
        Manager.HitPause(hero.HitPausetime);
        Key(KeyCode.E);
        Assert.True(chest.isWake);
        // Still in its sight, below the sweeps.
        hero.transform.position = chest.transform.position + new Vector3(0, -2);
        Assert.True(RunUntil(() => chest.animator.state == "ChestEnemyAttack", 2));
        Assert.True(RunUntil(() => chest.animator.state == "ChestEnemyIdle", 2));
        Vector2[] shots = All<Bullet>().Select(b => b.GetComponent<Rigidbody2D>().velocity).ToArray();
        Assert.Equal(chest.bulletcut, shots.Length);
        float[] angles = shots.Select(v => Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg).ToArray();
        // Adding 360 and taking the remainder folds a negative gap, so a step from 350 to 10
        // degrees gives (10 - 350 + 360) % 360 = 20.
        for (int i = 1; i < angles.Length; i++) Assert.Equal(chest.R_offset, (angles[i] - angles[i - 1] + 360) % 360, 0);
        Engine.Run(0.9f);
        Assert.Equal("ChestEnemyIdle", chest.animator.state);
        Assert.True(RunUntil(() => chest.animator.state == "ChestEnemyAttack", 0.2f));
        // Moving the hero 30 units off must end the attack cycle and keep it from starting again;
        // moving back must restart it within 1.2 s.
        hero.transform.position += new Vector3(-30, 0);
        Assert.True(RunUntil(() => chest.animator.state == "ChestEnemyIdle", 2));
        Assert.False(RunUntil(() => chest.animator.state == "ChestEnemyAttack", 2));
        hero.transform.position += new Vector3(30, 0);
        Assert.True(RunUntil(() => chest.animator.state == "ChestEnemyAttack", 1.2f));
        NoErrors();
    }

    [Fact]
    public void BossChasesAndAttacksThenChangesFormAtForty()
    {
        HeroControl hero = StartGame();
        // Extra health keeps the hero alive through the boss attacks.
        Manager.HeroHealth = 20;
        BossFSM boss = Find<BossFSM>();
        Assert.Equal("BossOneIdle", boss.animator.state);
        hero.transform.position = boss.transform.position + new Vector3(6, 0);
        Engine.Step();
        Assert.Equal(hero.transform, boss.HeroTarget);
        // Either attack counts, since the boss may open with missiles or tracking bullets.
        Assert.True(RunUntil(() => All<Missile>().Count() == boss.OneAttack_2MissileCut || All<Bullet>().Count(b => b.IsTrack) == boss.OneAttack_1BulletCut, 3));

        // A hit of 10 is expected to start the second form at once, with the turn animation giving
        // way to walking after 1.6 s.
        boss.SendMessage("HealthChange", 10);
        Assert.True(boss.IsEvolve);
        Assert.Equal("BossTurn", boss.animator.state);
        Engine.Run(1.6f);
        Assert.Equal("BossTwoWalk", boss.animator.state);
        boss.TransitionState(BossStateType.TwoAttack_1);
        Engine.Run(0.2f);
        Bullet[] ghosts = All<Bullet>().Where(b => b.IsGhost).ToArray();
        Assert.Equal(boss.TwoAttack_1GhostCut, ghosts.Length);
        // Each ghost must fly almost level: vertical speed under a tenth of horizontal speed.
        Assert.All(ghosts, g => Assert.True(Mathf.Abs(g.GetComponent<Rigidbody2D>().velocity.y) < Mathf.Abs(g.GetComponent<Rigidbody2D>().velocity.x) / 10));
        // Every ghost comes from behind the boss and flies on toward the hero.
        float toHero = hero.transform.position.x - boss.transform.position.x;
        Assert.All(ghosts, g => Assert.True((g.transform.position.x - boss.transform.position.x) * toHero < 0 && g.GetComponent<Rigidbody2D>().velocity.x * toHero > 0));
        // 3 s, and the hit pause of the ghost that reaches the hero.
        Engine.Run(3.1f);
        Assert.All(ghosts, g => Assert.False(g.gameObject.activeSelf));

        RoomTrigger room = boss.gameObject.GetComponentInParent<RoomTrigger>();
        // The boss sits near the room's upper edge and the hero beyond it, so the dash would carry
        // the boss out unless it is held inside the room's Distance.
        boss.transform.position = room.transform.position + new Vector3(2, room.Distance - 3);
        hero.transform.position = room.transform.position + new Vector3(-6, room.Distance + 2);
        Engine.Step();
        boss.TransitionState(BossStateType.TwoAttack_2);
        Assert.True(boss.DashEffect.activeSelf);
        Assert.True(RunUntil(() => !boss.DashEffect.activeSelf, 0.3f));
        Engine.Run(1);
        Assert.InRange(boss.transform.position.x - room.transform.position.x, -room.Distance, room.Distance);
        NoErrors();
    }

    [Fact]
    public void MissileWarnsFallsAndItsBlastKillsTheHero()
    {
        HeroControl hero = StartGame();
        // Spawning the missile on the hero lets its blast reach him.
        Missile missile = Manager.MissilePool.SpawnObject(hero.transform.position, Quaternion.identity).GetComponent<Missile>();
        // The expected timeline: warning showing at 1.7 s, falling by 2.2 s, blast by 2.4 s with
        // the hero gone, and the missile put away by 3.2 s.
        Engine.Run(1.7f);
        Assert.True(missile.MissileCountDown.activeSelf);
        Assert.True(hero.gameObject.activeSelf);
        Engine.Run(0.5f);
        Assert.True(missile.MissileDown.activeSelf);
        Engine.Run(0.2f);
        Assert.True(missile.MissileBlast.activeSelf);
        Assert.False(hero.gameObject.activeSelf);
        Engine.Run(0.8f);
        Assert.False(missile.gameObject.activeSelf);
        NoErrors();
    }

    [Fact]
    public void DeadEnemiesFlashLeaveAnEffectCountDownTheRoomAndDropCoins()
    {
        StartGame();
        GreenEnemyFSM enemy = All<GreenEnemyFSM>().First();
        RoomTrigger room = enemy.gameObject.GetComponentInParent<RoomTrigger>();
        int inRoom = room.Enemiescut;
        // A hit of 1 swaps in the white flash material, which is back to the default 0.1 s later.
        enemy.SendMessage("HealthChange", 1);
        Assert.Equal(Manager.Whitefrash_body, enemy.GetComponent<SpriteRenderer>().material);
        Engine.Run(0.1f);
        Assert.Equal(Manager.default_body, enemy.GetComponent<SpriteRenderer>().material);
        // Two hits in the frame of its death: it dies once.
        enemy.SendMessage("HealthChange", 4);
        enemy.SendMessage("HealthChange", 1);
        Engine.Step();
        Assert.DoesNotContain(enemy.gameObject, Engine.Objects);
        Assert.Equal(inRoom - 1, room.Enemiescut);
        Assert.InRange(All<Coin>().Count(), 1, 4);
        // Exactly one death effect in the pool is active, and it turns off within 3 s.
        GameObject effect = Assert.Single(Manager.DeadVFXPool.transform.Children(), v => v.activeSelf);
        Engine.Run(3);
        Assert.False(effect.activeSelf);

        WizardEnemyFSM wizard = All<WizardEnemyFSM>().First();
        RoomTrigger wizardRoom = wizard.gameObject.GetComponentInParent<RoomTrigger>();
        int wizardsRoom = wizardRoom.Enemiescut;
        // Damage equal to the wizard's health, plus one more hit, checks the same single
        // count-down for wizards.
        wizard.SendMessage("HealthChange", wizard.health);
        wizard.SendMessage("HealthChange", 1);
        Engine.Step();
        Assert.Equal(wizardsRoom - 1, wizardRoom.Enemiescut);

        GameObject chest = Object.Instantiate(Find<mapCreat>().EnemiesList[1], Vector3.zero, Quaternion.identity);
        chest.SendMessage("HealthChange", 5);
        chest.SendMessage("HealthChange", 1);
        Engine.Step();
        // A dead chest enemy drops exactly one power-up of the four kinds.
        Assert.Equal(1, All<ToolRing>().Count() + All<ToolShield>().Count() + All<ToolLaser>().Count() + All<ToolSeparation>().Count());

        BossFSM boss = Find<BossFSM>();
        RoomTrigger bossRoom = boss.gameObject.GetComponentInParent<RoomTrigger>();
        int coins = All<Coin>().Count();
        boss.SendMessage("HealthChange", 50);
        boss.SendMessage("HealthChange", 1);
        // The boss stays present for 1.9 s after its fatal hit and is gone by 2.1 s, leaving its
        // room with no enemies.
        Engine.Run(1.9f);
        Assert.Contains(boss.gameObject, Engine.Objects);
        Engine.Run(0.2f);
        Assert.DoesNotContain(boss.gameObject, Engine.Objects);
        Assert.Equal(0, bossRoom.Enemiescut);
        Assert.InRange(All<Coin>().Count() - coins, 1, 99);
        NoErrors();
    }
}
