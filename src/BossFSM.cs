/*
 * Central controller for the boss. Awake registers one instance of each of the eight state classes
 * under a BossStateType and starts in Idle, and Update forwards each frame to the current state,
 * which calls TransitionState to move on. It also holds the tuning values and the shared flags the
 * states read (HeroTarget, IsEvolve, IsHeatWall, LookDirection), and keeps those flags current
 * from trigger and collision callbacks. Damage arrives through HealthChange, and the Embodiment
 * methods spawn bullets, missiles and ghosts from the shared pools for the attack states.
 */
using System.Collections;
using System.Collections.Generic;
using Cinemachine;
using UnityEngine;

public class BossFSM : MonoBehaviour
{
    // Boss数据
    public int health=50;
    public float moveSpeed=4f;
    public float chaseSpeed=6f;
    public float idleTime=1f;
    public int PatrolSize=10; //巡逻范围
    public float AttackGap=1f;//攻击间隔
    public float OffsetR=30;//攻击散列
    
    [Header("Boss第一阶段")]
    public float OneAttack_1BulletCut=6;
    public float OneAttack_1BulletSpeed=13;

    public float OneAttack_2MissileScope =15;
    public int OneAttack_2MissileCut=5;

    
    [Header("Boss第二阶段")]
    public int TwoAttack_1GhostCut=8;
    public int TwoAttack_1GhostSpeed=10;
    public float TwoAttack_1GhostExisitTime=3f;

    public int TwoAttack_2DashForce=400;

    public float TwoAttack_1Time=0.45f;
    public float TwoAttack_2Time=0.48f;
    // 特殊数据
    public GameObject BossBullet;
    public Vector3 InitialSite;
    public Vector2 LookDirection;
    /// <summary>
    /// Set while the hero is inside the trigger and by HealthChange, and cleared on trigger exit;
    /// Chase and the dash read its position.
    /// </summary>
    public Transform HeroTarget;
    /// <summary>
    /// True between entering and leaving a collision with a Wall-tagged object; Patrol and the dash
    /// react to it.
    /// </summary>
    public bool IsHeatWall;
    public bool IsEvolve;
    public Rigidbody2D rigidbody2d;
    public AudioSource audioSource;
    //状态字典
    private Dictionary<BossStateType,IState> state=new Dictionary<BossStateType, IState>();
    private IState currentState;
    public Animator animator;
    public GameObject DeadVFX;
    public GameObject coin;
    public GameObject DashEffect;
    public AudioClip BossLaunchSource;
    public AudioClip BossDashSource;
    public AudioClip BossGhostSource;
    /// <summary>
    /// The states are built after the components are fetched, because Idle's OnEnter plays an
    /// animation and needs animator already set.
    /// </summary>
    private void Awake() {
        audioSource=GetComponent<AudioSource>();
        animator=GetComponent<Animator>();
        rigidbody2d=GetComponent<Rigidbody2D>();
        state.Add(BossStateType.Idle,new BossIdleState(this));
        state.Add(BossStateType.Patrol,new BossPatrolState(this));
        state.Add(BossStateType.Chase,new BossChaseState(this));
        state.Add(BossStateType.OneAttack_1,new BossOneAttack_1State(this));
        state.Add(BossStateType.OneAttack_2,new BossOneAttack_2State(this));
        state.Add(BossStateType.TwoAttack_1,new BossTwoAttack_1State(this));
        state.Add(BossStateType.TwoAttack_2,new BossTwoAttack_2State(this));
        state.Add(BossStateType.Transfigure,new BossTransfigurationState(this));
        TransitionState(BossStateType.Idle);
    }

    private void Update()
    {
        currentState.OnUpdate();
    }

    /// <summary>
    /// Runs the old state's OnExit before the new one's OnEnter; passing the current type re-enters
    /// it, which the dash uses to re-aim.
    /// </summary>
    public void TransitionState(BossStateType type)
    {
        if(currentState!=null)
        {
            currentState.OnExit();
        }
        currentState=state[type];
        currentState.OnEnter();
    }

    public void FlipTo(Vector3 target)
    {
        float a=0;
        // Equal x counts as facing left: -1 when the target is at or left of the boss, 1 when it
        // is to the right.
        if(transform.position.x>=target.x)
        {
            a=-1;
        }
        if(transform.position.x<target.x)
        {
            a=1;
        }
        LookDirection.Set(a,0);
        animator.SetFloat("Move X",LookDirection.x);
    }
    private void OnTriggerEnter2D(Collider2D collision) {
        if(collision.tag=="Hero")//当玩家进入追踪区域
        {
            HeroTarget=collision.transform;//update LookTarget
        }
    }
    private void OnTriggerExit2D(Collider2D collision) {
        if (collision.tag=="Hero")//当玩家离开追踪区域
        {
            HeroTarget=null;//update LookTarget
            // Patrol's OnEnter picks a new target, so losing the hero also resets the patrol
            // route.
            TransitionState(BossStateType.Patrol);
        }
    }

    private void OnCollisionEnter2D(Collision2D collision) {
        //Boss撞上墙边
        if(collision.gameObject.tag == "Wall")
        {
            IsHeatWall=true;
        }
        if(collision.gameObject.tag == "Hero")
        {
            // Contact damage of one point per collision start, delivered by message name.
            collision.gameObject.SendMessage("ChangeHealth",-1);
        }
    }
    private void OnCollisionExit2D(Collision2D collision) {
        //Boss离开墙边
        if(collision.gameObject.tag=="Wall")
        {
            IsHeatWall=false;
        }
        else if(collision.gameObject.tag=="Hero")
        {
            collision.rigidbody.velocity=new Vector2(0,0);
        }
    }

    /// <summary>
    /// Reached by the SendMessage("HealthChange", 1) calls in Bullet, where v is the damage; it
    /// also points the boss at the hero.
    /// </summary>
    private void HealthChange(int v)
    {
        HeroTarget=PlayerManager.Instance.HeroPos;
        health-=v;
        HitWhite();
        if(health<=0&&health+v>0)
        {
            // Death is delayed 2 seconds; only the hit that takes health to zero queues Die.
            Invoke("Die",2);
        }
        // With the default 50 health and 1 damage per hit, the tenth hit leaves 40 and starts the
        // one-time transformation; IsEvolve is set first so later hits skip it.
        if(health<=40&&IsEvolve==false)
        {
           IsEvolve=true;
          TransitionState(BossStateType.Transfigure);
        }
    }

    private void Die()
    {
        // Destroy takes effect at the end of the frame, so the position reads below still see the
        // boss.
        gameObject.GetComponentInParent<RoomTrigger>().Enemiescut--;
        GameObject BoomEffect=PlayerManager.Instance.DeadVFXPool.SpawnObject(transform.position+Vector3.up*1f,Quaternion.identity);
        Destroy(gameObject);
        PlayerManager.Instance.DeadVFXPool.ReturnObjectForTime(BoomEffect,3);
        int CoinCut=Random.Range(1,100);
        for(int i=0;i<CoinCut;i++)
        {
           PlayerManager.Instance.CoinPool.SpawnObject(transform.position+Vector3.up*1f,Quaternion.identity);
        }
    }

    public void EmbodimentBullet(Vector3 v,Quaternion q,Vector3 h)
    {
        audioSource.PlayOneShot(BossLaunchSource);
        GameObject bullet=PlayerManager.Instance.EnemyBulletPool.SpawnObject(v,q);
        Bullet b=bullet.GetComponent<Bullet>();
        // A Vector3 target selects the homing Launch overload, which steers toward this position.
        b.Launch(h,OneAttack_1BulletSpeed);
    }

    public void EmbodimentMissile(Vector3 v,Quaternion q)
    {
        //Boss一阶段导弹
        PlayerManager.Instance.MissilePool.SpawnObject(v,q);
    }
    public void EmbodimentGhost(Vector3 v,Quaternion q,Vector3 h)
    {
        audioSource.PlayOneShot(BossGhostSource,PlayerManager.Instance.SourceVolume);
        GameObject bullet=PlayerManager.Instance.GhostPool.SpawnObject(v,q);
        Bullet b=bullet.GetComponent<Bullet>();
        // Only the three-argument overload fits, so h is taken as a Vector2 direction and the
        // ghost is returned after TwoAttack_1GhostExisitTime.
        b.Launch(h,TwoAttack_1GhostSpeed,TwoAttack_1GhostExisitTime);
    }

    private void HitWhite()
    {
        SpriteRenderer sp=gameObject.GetComponent<SpriteRenderer>();
        sp.material=PlayerManager.Instance.Whitefrash_body;
        StartCoroutine(WhiteBack(sp));
        
    }

    private IEnumerator WhiteBack(SpriteRenderer sp)
    {
        yield return new WaitForSeconds(0.05f);
        sp.material=PlayerManager.Instance.default_body;
    }
}
