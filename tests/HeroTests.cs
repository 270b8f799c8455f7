using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Jobs 5-11: moving, dashing, shooting, laser, shield, damage and death, menus, HUD.</summary>
public class HeroTests : Play
{
    /// <summary>Puts the mouse on the screen point that shows the world point (the camera is on the hero).</summary>
    private static void Aim(HeroControl hero, Vector3 world)
    {
        Vector3 offset = world - hero.transform.position;
        // The hero's position maps to (800, 450) and each world unit to 56.25 pixels, so a point 4
        // right and 1 up maps to (1025, 506.25).
        Input.mousePosition = new Vector3(800 + offset.x * 56.25f, 450 + offset.y * 56.25f);
    }

    private static GreenEnemyFSM EnemyInFront(HeroControl hero)
    {
        GreenEnemyFSM enemy = All<GreenEnemyFSM>().First();
        hero.transform.position = enemy.transform.position - new Vector3(4, 1);
        Aim(hero, enemy.transform.position);
        return enemy;
    }

    [Fact]
    public void AxesMoveTheHeroAndShiftDashesUntilAWall()
    {
        HeroControl hero = StartGame();
        Vector3 start = hero.transform.position;
        Input.SetAxis("Horizontal", 1);
        Engine.Run(0.5f);
        Input.SetAxis("Horizontal", 0);
        // Holding the axis for 0.5 s is expected to move the hero 3 units, and a shift dash to
        // carry it to 7.5 to 8.1 units from the start.
        Assert.Equal(start.x + 3, hero.transform.position.x, 1);
        Key(KeyCode.LeftShift);
        Engine.Step();
        Assert.True(hero.DashVFXRIGHT.activeSelf);
        Engine.Run(0.3f);
        Assert.False(hero.DashVFXRIGHT.activeSelf);
        Assert.InRange(hero.transform.position.x - start.x, 7.5f, 8.1f);

        Vector3 before = hero.transform.position;
        // The wall is placed 4 units left and 1 down, across the path of a left dash.
        Manager.HinderPool.SpawnObject(before + new Vector3(-4, -1), Quaternion.identity);
        Input.SetAxis("Horizontal", -1);
        // One step with the axis held turns the hero to face left, so the dash goes left.
        Engine.Step();
        Input.SetAxis("Horizontal", 0);
        Key(KeyCode.LeftShift);
        Engine.Step();
        Assert.True(hero.DashVFXLEFT.activeSelf);
        Engine.Run(0.3f);
        // The dash must stop 2.6 units left of where it began, that is 1.4 units right of the
        // wall's x.
        Assert.Equal(before.x - 4 + 1 + 0.4f, hero.transform.position.x, 2);
        NoErrors();
    }

    [Fact]
    public void HeldMouseFiresTowardTheMouseAndAHitHurtsTheEnemy()
    {
        HeroControl hero = StartGame();
        GreenEnemyFSM enemy = EnemyInFront(hero);
        Input.SetMouseButton(true);
        Engine.Run(0.04f);
        Bullet first = Find<Bullet>();
        // Velocity is stored per fixed step, so dividing by fixedDeltaTime gives units per second,
        // expected to equal bullet speed plus move speed.
        Assert.Equal(Manager.BulletSpeed + Manager.MoveSpeed, first.GetComponent<Rigidbody2D>().velocity.x / Time.fixedDeltaTime, 0);
        Assert.Equal(0, first.GetComponent<Rigidbody2D>().velocity.y, 1);
        int frames = 0;
        while (enemy.parameter.health == 5 && frames++ < 50) Engine.Step();
        Assert.Equal(4, enemy.parameter.health);
        // A bullet hit starts a hit pause with timeScale 0, which has ended 0.5 s later.
        Assert.Equal(0, Time.timeScale);
        Assert.False(first.gameObject.activeSelf);
        Assert.Single(All<BulletEffect>());
        Assert.Equal(1, first.GetComponent<Cinemachine.CinemachineImpulseSource>().impulses);
        Engine.Run(0.5f);
        Assert.Equal(1, Time.timeScale);
        NoErrors();
    }

    [Fact]
    public void WallsReturnBulletsUnlessSeparationLetsThemThroughForSixSeconds()
    {
        HeroControl hero = StartGame();
        Manager.HinderPool.SpawnObject(hero.transform.position + new Vector3(3, 0), Quaternion.identity);
        // Aiming at a point 3 right and 1 up keeps the shot from meeting the wall at its centre.
        Aim(hero, hero.transform.position + new Vector3(3, 1));
        Input.SetMouseButton(true);
        Engine.Run(0.04f);
        Bullet stopped = Find<Bullet>();
        Engine.Run(0.3f);
        Assert.False(stopped.gameObject.activeSelf);
        Input.SetMouseButton(false);
        Engine.Run(1);

        // With separation on, one click fires a single bullet that must pass the wall, reaching
        // beyond 4 units out, and disappear by about 6.1 s.
        Manager.IsSeparation = true;
        Input.SetMouseButton(true);
        Engine.Step();
        Input.SetMouseButton(false);
        Engine.Step();
        Bullet through = Find<Bullet>();
        Engine.Run(0.3f);
        Assert.True(through.transform.position.x > hero.transform.position.x + 4);
        Engine.Run(5.8f);
        Assert.False(through.gameObject.activeSelf);
        NoErrors();
    }

    [Fact]
    public void LaserBeamEndsOnTheEnemyAndHurtsItEveryHitGap()
    {
        HeroControl hero = StartGame();
        Manager.IsLaser = true;
        GreenEnemyFSM enemy = EnemyInFront(hero);
        Input.SetMouseButton(true);
        Engine.Run(0.04f);
        Assert.True(hero.laser.enabled);
        Assert.Equal(hero.Muzzle.transform.position, hero.laser.GetPosition(0));
        // The beam is expected to end half a unit before the enemy's centre.
        Assert.Equal(enemy.transform.position.x - 0.5f, hero.laser.GetPosition(1).x, 1);
        Engine.Run(0.2f);
        Assert.Equal(4, enemy.parameter.health);
        Input.SetMouseButton(false);
        Engine.Run(0.04f);
        Assert.False(hero.laser.enabled);

        // Pressed or released during a hit pause, when no physics step runs, the mouse still counts.
        Manager.HitPause(hero.HitPausetime);
        Input.SetMouseButton(true);
        Engine.Run(0.2f);
        Assert.True(hero.laser.enabled);
        Manager.HitPause(hero.HitPausetime);
        Input.SetMouseButton(false);
        Engine.Run(0.2f);
        Assert.False(hero.laser.enabled);

        // Nothing within 30 units: the beam ends 30 units out.
        hero.transform.position = new Vector3(500, 500);
        Aim(hero, hero.transform.position + new Vector3(10, 1));
        Input.SetMouseButton(true);
        Engine.Run(0.04f);
        // With nothing in range the end point is exactly 30 units to the right of the muzzle.
        Assert.Equal(hero.Muzzle.transform.position + new Vector3(30, 0), hero.laser.GetPosition(1));
        NoErrors();
    }

    [Fact]
    public void ShieldShowsAndCirclesTheHero()
    {
        HeroControl hero = StartGame();
        Manager.IsShield = true;
        Engine.Step();
        Assert.True(hero.Shield.activeSelf);
        // Records the shield's position over 120 frames: it must move 3 to 4.5 units from its
        // start and come back within 0.5 units, one full circle.
        Vector3[] path = Enumerable.Range(0, 120).Select(i => { Engine.Step(); return hero.Shield.transform.position; }).ToArray();
        float across = path.Max(p => Vector3.Distance(p, path[0]));
        Assert.InRange(across, 3, 4.5f);
        Assert.True(Vector3.Distance(path[119], path[0]) < 0.5f);
    }

    [Fact]
    public void HitsCostHealthWithProtectionAndDeathEndsTheRunWithoutTheRing()
    {
        HeroControl hero = StartGame();
        // Two hits in a row cost one health, 6 to 5, because the first hit's white flash still
        // protects the hero; after 0.7 s another hit costs one.
        hero.ChangeHealth(-1);
        hero.ChangeHealth(-1);
        Assert.Equal(5, Manager.HeroHealth);
        Assert.Equal(Manager.Whitefrash_body, hero.GetComponent<SpriteRenderer>().material);
        Engine.Run(0.7f);
        Assert.Equal(Manager.default_body, hero.GetComponent<SpriteRenderer>().material);
        hero.ChangeHealth(-1);
        Assert.Equal(4, Manager.HeroHealth);

        Manager.IsRing = true;
        // Health is taken down to 1 one frame at a time, and after 1 s the next hit would be
        // fatal.
        while (Manager.HeroHealth > 1) { Engine.Step(); Manager.HeroHealth--; }
        Engine.Run(1);
        hero.ChangeHealth(-1);
        Engine.Run(0.2f);
        // The ring takes the fatal hit instead: health stays 1, the ring is spent, and one respawn
        // effect is active.
        Assert.Equal(1, Manager.HeroHealth);
        Assert.False(Manager.IsRing);
        Assert.True(hero.gameObject.activeSelf);
        Assert.Single(Manager.RespawnPool.gameObject.transform.Children(), r => r.activeSelf);
        Engine.Run(0.5f);
        Assert.Equal(1, Find<HeartUI>().HeartGrop.Count(h => h.activeSelf));

        // Death must reset the saved "State" value to 0 and show the died menu.
        PlayerPrefs.SetInt("State", 1);
        hero.Die();
        Engine.Run(0.1f);
        Assert.False(hero.gameObject.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("State"));
        Assert.True(Find<PauseMenu>().Diedmenu.activeSelf);
        NoErrors();
    }

    [Fact]
    public void EscapePausesAndResumesAndTheButtonsLeaveTheGame()
    {
        StartGame();
        PauseMenu menu = Find<PauseMenu>();
        Key(KeyCode.Escape);
        Assert.Equal(0, Time.timeScale);
        Assert.True(menu.pauseMenu.activeSelf);
        Key(KeyCode.Escape);
        Assert.Equal(1, Time.timeScale);
        Assert.False(menu.pauseMenu.activeSelf);
        menu.Pause();
        menu.Resume();
        Assert.Equal(1, Time.timeScale);
        Key(KeyCode.Escape);
        // Restart reloads scene 1 with a new pause menu, unpaused; Mainmenu loads scene 0.
        menu.Restart();
        Assert.Equal(1, Engine.ActiveScene);
        Assert.NotEqual(menu, Find<PauseMenu>());
        Assert.Equal(1, Time.timeScale);
        Assert.False(PauseMenu.GameIsPause);
        Find<PauseMenu>().Mainmenu();
        Assert.Equal(0, Engine.ActiveScene);
        // Scene 1 is loaded again so a pause menu exists for QuitGame.
        SceneManager.LoadScene(1);
        Find<PauseMenu>().QuitGame();
        Assert.True(Application.HasQuit);
    }

    [Fact]
    public void HeartsCoinTextAndMinimapFollowTheGame()
    {
        HeroControl hero = StartGame();
        HeartUI hearts = Find<HeartUI>();
        Assert.Equal(6, hearts.HeartGrop.Count(h => h.activeSelf));
        Manager.HeroHealth = 5;
        Engine.Run(0.5f);
        // Lost health is expected to show in the hearts within 0.5 s, while a regained heart shows
        // after one step and plays its creation animation.
        Assert.Equal(5, hearts.HeartGrop.Count(h => h.activeSelf));
        Manager.HeroHealth = 6;
        Engine.Step();
        Assert.Equal(6, hearts.HeartGrop.Count(h => h.activeSelf));
        Assert.Equal("HeartCreat", hearts.HeartGrop[5].GetComponent<Animator>().state);
        Manager.Money = 7;
        Engine.Step();
        Assert.Equal("7", Manager.MoneyValue.text);
        // Only fully opaque minimap marks are taken, and each must be within 1.5 units of the
        // hero.
        MiniMap[] shown = All<MiniMap>().Where(m => m.GetComponent<SpriteRenderer>().color.a == 1).ToArray();
        Assert.NotEmpty(shown);
        Assert.All(shown, m => Assert.True(Vector3.Distance(m.transform.position, hero.transform.position) < 1.5f));
    }
}
