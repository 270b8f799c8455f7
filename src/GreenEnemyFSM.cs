/*
 * Drives the green enemy's state machine across idle, patrol, chase and attack. The state objects
 * share one Parameter instance, which this component fills from its trigger and collision
 * callbacks: the hero's transform and whether a wall is touched. States are ticked in FixedUpdate,
 * so their timers advance by the fixed physics step. Damage arrives through HealthChange; the
 * killing hit decrements the parent room's enemy count and spawns pooled death effects and coins.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;



public class GreenEnemyFSM : MonoBehaviour
{
    /// <summary>
    /// Maps each state type to the single state object built in Awake.
    /// </summary>
    private Dictionary<StateType, IState>states=new Dictionary<StateType, IState>();
    private IState currentState;
    public Parameter parameter;
    public Animator animator;
    
    public GameObject GreenEnemyAttack;
    public GameObject DeadVFX;
    public GameObject Coin;
    private void Start()
    {
        
    }
    private void Awake()
    {
        // Parameter must exist before the states are built, because each state's constructor
        // caches manager.parameter. Building the states first would leave them holding the old
        // reference.
        parameter = new Parameter();
        states.Add(StateType.Idle, new IdleState(this));
        states.Add(StateType.Patrol, new PatrolState(this));
        states.Add(StateType.Chase, new ChaseState(this));
        states.Add(StateType.Attack, new AttackState(this));
        // The animator is fetched before the first transition, because IdleState.OnEnter plays an
        // animation on it.
        animator = GetComponent<Animator>();
        TransitionState(StateType.Idle);
    }
    private void FixedUpdate()
    {
        currentState.OnUpdate();
        

    }
    /// <summary>
    /// Exits the old state before entering the new one. An unregistered type makes the dictionary
    /// lookup throw KeyNotFoundException.
    /// </summary>
    public void TransitionState(StateType type)
    {
        if (currentState != null)
        {
            currentState.OnExit();
        }
        currentState = states[type];
        currentState.OnEnter();
        
    }
    public void attack()
    {
        // Spawns the pooled pull effect at the enemy's position and returns it to the pool after
        // 0.5 s.
        GameObject attk=PlayerManager.Instance.GreenEnemyAttackPool.SpawnObject(transform.position,Quaternion.identity);
        PlayerManager.Instance.GreenEnemyAttackPool.ReturnObjectForTime(attk,0.5f);
    }
    /// <summary>
    /// Reduces the direction to the target to one of four facings and sends it to the animator. The
    /// axis with the larger gap wins, and a tie goes to horizontal. For example, a target 3 right
    /// and 1 up gives (1,0), and a target at the same x and 2 above gives (0,1).
    /// </summary>
    public void FlipTo(Vector3 target)
    {
        float x = 0, y = 0;
        if (transform.position.x>=target.x)
        {
            x = -1;
        }
        if(transform.position.x<target.x)
        {
            x = 1;
        }
        if(transform.position.y>=target.y)
        {
            y = -1;
        }
        if(transform.position .y < target.y)
        {
            y = 1;
        }
        if(x!=0&&y!=0)
        {
            if(Mathf.Abs(target.y-transform.position.y)>Mathf.Abs(target.x-transform.position.x))
            {
                x = 0;
            }
            else
            {
                y= 0;
            }
        }

        // Set changes the Vector2 field inside the shared Parameter object in place. States that
        // read LookDirection see the new facing.
        parameter.LookDirection.Set(x, y);
        animator.SetFloat("Move X", parameter.LookDirection.x);
        animator.SetFloat("Move Y", parameter.LookDirection.y);


    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Hero")
        {
            // Setting HeroTarget is what lets PatrolState switch to chase on its next tick.
            parameter.HeroTarget = collision.transform;

        }
        
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if(collision.tag == "Hero")
        {
            parameter.HeroTarget = null;
            // Losing the hero forces patrol from any state, including chase or attack.
            TransitionState(StateType.Patrol);
        }
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Wall")
        {
            // PatrolState reads this flag to choose a new target when it is stuck against a wall.
            parameter.IsHeatWall = true;
        }
        if (collision.gameObject.tag == "Hero")
        {
            collision.gameObject.SendMessage("ChangeHealth",-1);
        }
    }
    private void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Wall")
        {
            parameter.IsHeatWall = false;
        }
    }
    void HealthChange(int v)
    {
        // A positive v is damage. Health may go below zero, and the second check below tells the
        // killing hit apart from later ones.
        parameter.health -= v;
        HitWhite();
        // Only the hit that takes health to zero kills; later hits in the same frame find it dead.
        if (parameter.health <=0 && parameter.health + v > 0)
        {
            // Counts this enemy as cleared in the RoomTrigger found on this object or a parent.
            gameObject.GetComponentInParent<RoomTrigger>().Enemiescut -= 1;
            GameObject temp = PlayerManager.Instance.DeadVFXPool.SpawnObject(transform.position + Vector3.up * 1, Quaternion.identity);
            // Destroy takes effect at the end of the frame, so the position is still valid for the
            // coin spawns below.
            Object.Destroy(gameObject);
            
            PlayerManager.Instance.DeadVFXPool.ReturnObjectForTime(temp, 3f);
            // The int overload of Random.Range excludes its upper bound, so this gives 1 to 4
            // coins.
            int n = Random.Range(1, 5);
            for (int i = 0; i < n; i++)
            {
                PlayerManager.Instance.CoinPool.SpawnObject(transform.position + Vector3.up * 1, Quaternion.identity);
            }
        }
    }
    private void HitWhite()
    {
        SpriteRenderer sp=gameObject.GetComponent<SpriteRenderer>();
        sp.material = PlayerManager.Instance.Whitefrash_body;
        StartCoroutine(WhiteBack(sp));
    }
    private IEnumerator WhiteBack(SpriteRenderer sp)
    {
        yield return new WaitForSeconds(0.05f);
        sp.material = PlayerManager.Instance.default_body;


    }
}
