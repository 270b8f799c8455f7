/*
 * Finite state machine for a wizard enemy. Awake registers one instance of each of five states and
 * enters Idle, and Update forwards every frame to the current state. The states call back through
 * TransformState, FlipTo and Attack and read the public tuning fields. Trigger callbacks set or
 * clear HeroTarget, which pulls Patrol into Chase or forces Patrol on exit, and collisions set
 * IsHeatWall. HealthChange flashes the sprite; on the killing hit it also updates the room, spawns
 * effects and coins, and destroys the enemy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WizardEnemyFSM : MonoBehaviour
{
    public int health = 5;
    //移动速度
    public float moveSpeed = 4f;
    //追逐移动速度
    public float chaseSpeed = 6f;
    //闲置时间
    public float idleTime = 1f;
    //巡逻范围
    public int PatrolSize = 5;
    //攻击间隔
    public float AttackGap = 1f;
    //与hero距离
    public int DistanceToHero = 4;
    //敌人的子弹prefab
    public GameObject WizardBullet;
    //初始位置
    public Vector3 InitialSite;
    //子弹速度
    public int BulletSpeed = 30;
    //精灵朝向
    public Vector2 LookDirection = new Vector2(0, 0);
    //初始方向与敌人视野边缘的夹角
    public float Bullet_Offset = 35;
    //是否撞墙
    public bool IsHeatWall = false;
    //主角目标
    public Transform HeroTarget;
    //死亡特效
    public GameObject DeadVFX;
    public GameObject Coin;
    //状态
    private Dictionary<WizardEnemyStateType, IState> state = new Dictionary<WizardEnemyStateType, IState>();
    private IState currentState;
    //敌人的动作状态机
    public Animator animator;
    private void Awake()
    {
        animator = GetComponent<Animator>();
        state.Add(WizardEnemyStateType.Idle, new WizardEnemyIdleState(this));
        state.Add(WizardEnemyStateType.Patrol, new WizardEnemyPatrolState(this));
        state.Add(WizardEnemyStateType.Chase, new WizardEnemyChaseState(this));
        state.Add(WizardEnemyStateType.Attack, new WizardEnemyAttackState(this));
        state.Add(WizardEnemyStateType.Skill, new WizardEnemySkillState(this));
        // Entering Idle here gives currentState a value before the first Update.
        TransformState(WizardEnemyStateType.Idle);
    }

    // Update is called once per frame
    void Update()
    {
        currentState.OnUpdate();
    }

    /// <summary>
    /// 状态转换
    /// </summary>
    /// <param name="type"></param>
    public void TransformState(WizardEnemyStateType type)
    {
        if (currentState != null)
        {
            currentState.OnExit();
        }
        // The key must be one of the five registered in Awake, or the dictionary throws.
        currentState = state[type];
        currentState.OnEnter();
    }

    /// <summary>
    /// 翻转方向
    /// </summary>
    /// <param name="target"></param>
    public void FlipTo(Vector3 target)
    {
        // Reduces the direction to the target to one of four unit axes for the animator's blend
        // parameters.
        float h = 0;
        float v = 0;
        // A tie on an axis counts as negative, so h and v are never both zero.
        if (transform.position.x >= target.x)
        {
            h = -1;
        }
        if (transform.position.x < target.x)
        {
            h = 1;
        }
        if (transform.position.y >= target.y)
        {
            v = -1;
        }
        if (transform.position.y < target.y)
        {
            v = 1;
        }
        if (h != 0 && v != 0)
        {
            // Keeps only the axis with the larger gap; an equal gap falls to the else branch and
            // faces vertically. For example, from (0,0) toward (3,1), h and v both start at 1,
            // then |3| > |1| clears v, giving (1,0).
            if (Mathf.Abs(target.x - transform.position.x) > Mathf.Abs(target.y - transform.position.y))
            {
                v = 0;
            }
            else
            {
                h = 0;
            }
        }

        LookDirection.Set(h, v);
        //对animator参数进行设置
        animator.SetFloat("Move X", LookDirection.x);
        animator.SetFloat("Move Y", LookDirection.y);
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Hero")
        {
            HeroTarget = collision.transform;
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Hero")
        {
            HeroTarget = null;
            // Leaving the trigger drops the target and sends the wizard back to Patrol from any
            // state.
            TransformState(WizardEnemyStateType.Patrol);
        }
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Wall")
        {
            // Read by the Patrol state to decide when to pick a new target.
            IsHeatWall = true;
        }
        if(collision.gameObject.tag == "Hero")
        {
            // Calls ChangeHealth(-1) on the hero's components by SendMessage.
            collision.gameObject.SendMessage("ChangeHealth", -1);
        }
    }
    private void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Wall")
        {
            IsHeatWall = false;
        }
    }
    /// <summary>
    /// 攻击
    /// </summary>
    public void Attack()
    {
        // Fires three shots from one unit above the wizard: one straight at the hero and two
        // rotated plus and minus Bullet_Offset degrees about z (35 each way by default), all at
        // BulletSpeed.
        Vector2 leftLaunch = Quaternion.AngleAxis(Bullet_Offset, new Vector3(0, 0, 1))*(HeroTarget.position - transform.position).normalized;
        Vector2 rightLaunch = Quaternion.AngleAxis(-Bullet_Offset, new Vector3(0, 0, 1)) * (HeroTarget.position - transform.position).normalized;
        Vector2 curLaunch = (HeroTarget.position - transform.position).normalized;
        GameObject projectileObject = PlayerManager.Instance.EnemyBulletPool.SpawnObject(transform.position + Vector3.up * 1, Quaternion.identity);
        GameObject projectileObject2 = PlayerManager.Instance.EnemyBulletPool.SpawnObject(transform.position + Vector3.up * 1, Quaternion.identity);
        GameObject projectileObject3 = PlayerManager.Instance.EnemyBulletPool.SpawnObject(transform.position + Vector3.up * 1, Quaternion.identity);

        Bullet bullet = projectileObject.GetComponent<Bullet>();
        Bullet bullet2 = projectileObject2.GetComponent<Bullet>();
        Bullet bullet3 = projectileObject3.GetComponent<Bullet>();

        bullet.Launch(leftLaunch, BulletSpeed);
        bullet2.Launch(rightLaunch, BulletSpeed);
        bullet3.Launch(curLaunch, BulletSpeed);
    }

    private void HealthChange(int v)
    {
        health -= v;
        HitWhite();
        // Runs only on the hit that crosses zero. Health 1 hit by 1 gives 0, and 0+1 > 0 passes; a
        // later hit from 0 gives -1, and -1+1 = 0 is skipped.
        if (health <= 0 && health + v > 0)
        {
            gameObject.GetComponentInParent<RoomTrigger>().Enemiescut--;
            var VFX = PlayerManager.Instance.DeadVFXPool.SpawnObject(transform.position + Vector3.up * 1, Quaternion.identity);
            Destroy(gameObject);
            // The death effect goes back to its pool after 3 seconds.
            PlayerManager.Instance.DeadVFXPool.ReturnObjectForTime(VFX, 3);
            // The upper bound is exclusive, so 1 to 4 coins drop.
            int coinCut = UnityEngine.Random.Range(1, 5);
            for (int i = 0; i < coinCut; i++)
            {
                PlayerManager.Instance.CoinPool.SpawnObject(transform.position + Vector3.up * 1, Quaternion.identity);
            }
        }
    }
    private void HitWhite()
    {
        // Swaps in the white flash material; WhiteBack restores default_body after 0.05 seconds.
        SpriteRenderer sr = gameObject.GetComponent<SpriteRenderer>();
        sr.material = PlayerManager.Instance.Whitefrash_body;
        StartCoroutine(WhiteBack(sr));
    }
    IEnumerator WhiteBack(SpriteRenderer sp)
    {
        yield return new WaitForSeconds(0.05f);
        sp.material = PlayerManager.Instance.default_body;
    }
}
