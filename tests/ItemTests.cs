/*
 * Checks pickups, shop and chest drops, the merchant, pooled effects and the straight bullet by
 * spawning objects from Manager pools or mapCreat prefabs next to the hero. PowerUps counts
 * spawned tools of all four kinds, so a test can compare the count before and after a chest or
 * merchant drops goods. Tests step frames, press keys through the Play helpers and assert on
 * Manager flags, money, health, animator states and pool contents.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 17-20, 22 and 23: coins, blood pots, power-ups, treasure chest, merchant, effects, straight bullet.</summary>
public class ItemTests : Play
{
    /// <summary>
    /// Counts tools of the four power-up kinds present in the scene.
    /// </summary>
    private static int PowerUps() => All<ToolRing>().Count() + All<ToolShield>().Count() + All<ToolLaser>().Count() + All<ToolSeparation>().Count();

    [Fact]
    public void CoinsAndBloodPotsPopOutSettleAndFlyToTheHero()
    {
        HeroControl hero = StartGame();
        Vector3 side = hero.transform.position + new Vector3(4, 0);
        Coin coin = Manager.CoinPool.SpawnObject(side, Quaternion.identity).GetComponent<Coin>();
        BloodPots pot = Manager.BloodPotsPool.SpawnObject(side + new Vector3(0, 2), Quaternion.identity).GetComponent<BloodPots>();
        // A fresh coin pops out with a speed above 1, is still by 0.6 s and stays put.
        Assert.True(coin.GetComponent<Rigidbody2D>().velocity.magnitude > 1);
        Engine.Run(0.6f);
        Assert.Equal(Vector2.zero, coin.GetComponent<Rigidbody2D>().velocity);
        Vector3 rest = coin.transform.position;
        Engine.Run(0.5f);
        Assert.Equal(rest, coin.transform.position);

        Manager.HeroHealth = 5;
        int money = Manager.Money;
        // Half a unit from a coin or pot is close enough for it to reach the hero within 0.5 s;
        // health 5 lets the pot's heal to 6 be seen.
        hero.transform.position = coin.transform.position + new Vector3(0.5f, 0);
        Engine.Run(0.5f);
        Assert.Equal(money + 1, Manager.Money);
        Assert.Contains(Manager.CollectMoneySource, Manager.GetComponent<AudioSource>().oneShots.Select(s => s.clip));
        Assert.False(coin.gameObject.activeSelf);
        hero.transform.position = pot.transform.position + new Vector3(0.5f, 0);
        Engine.Run(0.5f);
        Assert.Equal(6, Manager.HeroHealth);
        Assert.False(pot.gameObject.activeSelf);
        NoErrors();
    }

    [Fact]
    public void QPicksUpAFreePowerUpAndBuysOneOnSaleOnlyWithEnoughCoins()
    {
        HeroControl hero = StartGame();
        Vector3 above = hero.transform.position + Vector3.up;
        ToolRing ring = Manager.RingPool.SpawnObject(above, Quaternion.identity).GetComponent<ToolRing>();
        // Waiting 0.6 s lets the ring settle before Q picks it up.
        Engine.Run(0.6f);
        Key(KeyCode.Q);
        Engine.Run(0.5f);
        Assert.True(Manager.IsRing);
        Assert.False(ring.gameObject.activeSelf);

        ToolLaser laser = Manager.LaserPool.SpawnObject(above, Quaternion.identity).GetComponent<ToolLaser>();
        laser.IsOnSale = true;
        // One coin short: the price tag shows, but Q buys nothing and leaves the money as it was.
        Manager.Money = laser.Price - 1;
        Engine.Run(0.6f);
        Assert.True(laser.Pri.activeSelf);
        Key(KeyCode.Q);
        Engine.Run(0.5f);
        Assert.False(Manager.IsLaser);
        Assert.Equal(laser.Price - 1, Manager.Money);
        // With 2 × Price + 5 coins two Q presses must charge only once; with a price of 10 that is
        // 25 down to 15.
        Manager.Money = 2 * laser.Price + 5;
        hero.transform.position = laser.transform.position + new Vector3(1.7f, 0);
        // Walking right takes the hero away from the bought laser, which must still reach it and
        // turn the laser on within about 1.5 s.
        Input.SetAxis("Horizontal", 1);
        Key(KeyCode.Q);
        Key(KeyCode.Q);
        Assert.Equal(laser.Price + 5, Manager.Money);
        Engine.Run(0.5f);
        Input.SetAxis("Horizontal", 0);
        Assert.False(laser.Pri.activeSelf);
        Assert.False(Manager.IsLaser);
        Engine.Run(1);
        Assert.True(Manager.IsLaser);

        // The others also follow a hero who walks off; collected, each waits for Q when it comes out again.
        foreach (ObjecPool pool in new[] { Manager.RingPool, Manager.ShieldPool, Manager.SeparationPool })
        {
            Transform tool = pool.SpawnObject(hero.transform.position + Vector3.up, Quaternion.identity).transform;
            Engine.Run(0.6f);
            hero.transform.position = tool.position + new Vector3(1.7f, 0);
            Input.SetAxis("Horizontal", 1);
            Key(KeyCode.Q);
            Engine.Run(0.5f);
            Input.SetAxis("Horizontal", 0);
            Engine.Run(1);
            Assert.False(tool.gameObject.activeSelf);
        }
        Assert.True(Manager.IsShield && Manager.IsSeparation);
        Manager.IsRing = false;
        // Two of each kind are spawned 6 units away; after 1.5 s all 8 must still exist and the
        // ring must stay off, since collected ones wait for Q.
        foreach (ObjecPool pool in new[] { Manager.RingPool, Manager.LaserPool, Manager.ShieldPool, Manager.SeparationPool })
            for (int i = 0; i < 2; i++) pool.SpawnObject(hero.transform.position + new Vector3(6, 0), Quaternion.identity);
        Engine.Run(1.5f);
        Assert.Equal(8, PowerUps());
        Assert.False(Manager.IsRing);
        NoErrors();
    }

    [Fact]
    public void TreasureChestOpensOnceAndDropsOnePowerUp()
    {
        HeroControl hero = StartGame();
        TreaSureChest chest = Object.Instantiate(Find<mapCreat>().TreaSure, hero.transform.position + new Vector3(1, 0), Quaternion.identity).GetComponent<TreaSureChest>();
        // The prompt shows only after a step with the hero 1 unit away.
        Assert.False(chest.Interact.activeSelf);
        Engine.Step();
        Assert.True(chest.Interact.activeSelf);
        int before = PowerUps();
        Key(KeyCode.E);
        Assert.Equal("ChestTurn", chest.GetComponent<Animator>().state);
        Assert.False(chest.Interact.activeSelf);
        Assert.Equal(before + 1, PowerUps());
        Engine.Run(0.2f);
        // A second E after opening adds no power-up.
        Key(KeyCode.E);
        Assert.Equal(before + 1, PowerUps());
        NoErrors();
    }

    [Fact]
    public void MerchantWakesTalksSetsOutThreeGoodsAndSleepsAgain()
    {
        HeroControl hero = StartGame();
        BusinessMan merchant = Object.Instantiate(Find<mapCreat>().OldMan, hero.transform.position + new Vector3(0, 2), Quaternion.identity).GetComponent<BusinessMan>();
        Animator animator = merchant.GetComponent<Animator>();
        Engine.Step();
        Assert.True(merchant.Interact.activeSelf);
        Key(KeyCode.E);
        Assert.Equal("OldManWakeup", animator.state);
        // The first E wakes the merchant and the second shows the first dialogue.
        Key(KeyCode.E);
        Assert.True(merchant.Dialogue_1.activeSelf);
        Engine.Run(1.6f);
        Assert.Equal("OldManTalkGap", animator.state);
        int before = PowerUps();
        Key(KeyCode.E);
        Assert.False(merchant.Dialogue_1.activeSelf);
        Assert.True(merchant.Dialogue_2.activeSelf);
        Engine.Run(0.2f);
        Assert.Equal(before + 3, PowerUps());
        // Three goods must be on sale, each of a different kind.
        Assert.Equal(3, new[] { All<ToolRing>().Any(t => t.IsOnSale), All<ToolShield>().Any(t => t.IsOnSale), All<ToolLaser>().Any(t => t.IsOnSale), All<ToolSeparation>().Any(t => t.IsOnSale) }.Count(onSale => onSale));
        Engine.Run(4);
        Assert.Equal("OldManGoSleep", animator.state);
        Assert.False(merchant.Dialogue_2.activeSelf);

        Key(KeyCode.E);
        Assert.Equal("OldManWakeup", animator.state);
        // Walking 20 units off sends the merchant back to sleep between 1.9 and 2.1 s without more
        // goods.
        hero.transform.position += new Vector3(20, 0);
        Engine.Run(1.9f);
        Assert.Equal("OldManWakeup", animator.state);
        Engine.Run(0.2f);
        Assert.Equal("OldManGoSleep", animator.state);
        Assert.Equal(before + 3, PowerUps());
        NoErrors();
    }

    [Fact]
    public void HitEffectsReturnAfterThreeSecondsYellRepeatsAndHitPauseStopsTime()
    {
        StartGame();
        Engine.Run(1);
        GameObject effect = Manager.EnemyHitVFXPool.SpawnObject(Vector3.zero, Quaternion.identity);
        Engine.Run(2.9f);
        Assert.True(effect.activeSelf);
        Engine.Run(0.2f);
        Assert.False(effect.activeSelf);
        // The effect goes back to the pool after 3 s, and the pool holds no duplicates.
        Assert.Contains(effect, Manager.EnemyHitVFXPool.pool);
        Assert.Equal(Manager.EnemyHitVFXPool.pool.Distinct().Count(), Manager.EnemyHitVFXPool.pool.Count);

        // HitPause(30) keeps timeScale at 0 through 0.48 s and restores 1 by 0.52 s.
        Manager.HitPause(30);
        Assert.Equal(0, Time.timeScale);
        Engine.Run(0.48f);
        Assert.Equal(0, Time.timeScale);
        Engine.Run(0.04f);
        Assert.Equal(1, Time.timeScale);

        Yell yell = Find<Yell>();
        // After 17 s the yell has played exactly once, at three times the source volume.
        Engine.Run(17);
        (AudioClip clip, float volume) = Assert.Single(yell.GetComponent<AudioSource>().oneShots);
        Assert.Equal(yell.yellSource, clip);
        Assert.Equal(Manager.SourceVolume * 3, volume);
    }

    [Fact]
    public void StraightBulletFliesAlongItsForwardAxisUntilAWall()
    {
        HeroControl hero = StartGame();
        Vector3 start = hero.transform.position;
        Manager.HinderPool.SpawnObject(start + new Vector3(5, -1), Quaternion.identity);
        GameObject shot = new GameObject("MyBullet");
        shot.transform.position = start;
        // Euler(0, 90, 0) gives a forward axis along +x; moving 2 units in 0.1 s means 20 units
        // per second.
        shot.transform.rotation = Quaternion.Euler(0, 90, 0);
        shot.AddComponent<Rigidbody2D>().gravityScale = 0;
        shot.AddComponent<BoxCollider2D>().isTrigger = true;
        shot.AddComponent<MyBullet>();
        Engine.Run(0.1f);
        Assert.Equal(start.x + 2, shot.transform.position.x, 2);
        Engine.Run(0.2f);
        // A wall 5 units ahead destroys the bullet by 0.3 s.
        Assert.DoesNotContain(shot, Engine.Objects);
        NoErrors();
    }
}
