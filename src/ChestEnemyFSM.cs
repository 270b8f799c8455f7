/*
 * Drives a chest enemy that pretends to be idle until the hero presses E beside it. It then wakes
 * and alternates between firing volleys and resting. The four states read this component's public
 * tuning fields and call TransformState to move between each other. The 2D trigger callbacks keep
 * hasTarget in step with the hero's presence. Damage received through HealthChange flashes the
 * sprite white, and the killing hit spawns pooled death effects, coins and one random item.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class ChestEnemyFSM : MonoBehaviour
{
    public int health = 5;
    /// <summary>
    /// The number of seconds the erect state waits with the hero present before starting the next
    /// volley.
    /// </summary>
    public float AttackGap=1.0f;
    /// <summary>
    /// The number of seconds between successive shots within a volley.
    /// </summary>
    public float CDtime = 0.05f;
    /// <summary>
    /// The number of degrees added to the firing angle after each shot.
    /// </summary>
    public float R_offset = 10f;
    public bool hasTarget;
    public bool isWake;
    public float RR_offset;
    /// <summary>
    /// The number of shots in one volley. The attack state counts down from this number and leaves
    /// at zero.
    /// </summary>
    public int bulletcut = 10;
    public float bulletSpeed;
    public bool isAttacking;
    private IState currentState;
    /// <summary>
    /// Maps each state type to the single state object built in Awake. States keep their own timers
    /// across visits.
    /// </summary>
    private Dictionary<ChestStateType, IState> state = new Dictionary<ChestStateType, IState>();
    public Animator animator;
    
    public GameObject Interact;
    public GameObject ChestEnemyBullet;
    public GameObject DeadVFX;
    public GameObject Coin;

    private void Start()
    {
        
    }

    /// <summary>
    /// States are built in Awake so Update always finds a current state; Idle is entered last,
    /// after every entry exists.
    /// </summary>
    private void Awake()
    {
        animator = GetComponent<Animator>();
        state.Add(ChestStateType.Idle, new ChestEnemyIdleState(this));
        state.Add(ChestStateType.WakeUp, new ChestEnemyWakeUpState(this));
        state.Add(ChestStateType.Attack, new ChestEnemyAttackState(this));
        state.Add(ChestStateType.erect, new ChestEnemyErectState(this));
        TransformState(ChestStateType.Idle);
    }
    /// <summary>
    /// States run every frame, so the idle state sees each E press. The prompt is hidden every
    /// frame once awake.
    /// </summary>
    private void Update()
    {
        currentState.OnUpdate();
        if (isWake)
        {
            Interact.SetActive(false);
        }
    }
    /// <summary>
    /// Exits the old state before entering the new one, so exit cleanup runs before entry setup. An
    /// unregistered type makes the dictionary lookup throw KeyNotFoundException.
    /// </summary>
    public void TransformState(ChestStateType type)
    {
        if (currentState != null)
        {
            currentState.OnExit();
        }
        currentState = state[type];
        currentState.OnEnter();    
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Hero")
        {
            // Unity calls ChangeHealth(-1) on the hero's components. The hero ignores this while
            // its post-hit protection is active.
            collision.gameObject.SendMessage("ChangeHealth", -1);
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // hasTarget follows the hero in and out, awake or not; Update hides the prompt once awake.
        if (collision.tag == "Hero")
        {
            Interact.SetActive(true);
            hasTarget = true;
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Hero")
        {
            Interact.SetActive(false);
            hasTarget = false;
        }
    }
    public void Attack(Vector2 LaunchDirection)
    {
        // Takes a bullet from the shared enemy pool half a unit above the enemy's pivot and sends
        // it along the given direction at bulletSpeed.
        GameObject temp = PlayerManager.Instance.EnemyBulletPool.SpawnObject(transform.position + Vector3.up * 0.5f, Quaternion.identity);
        temp.GetComponent<Bullet>().Launch(LaunchDirection,bulletSpeed);
    }
    /// <summary>
    /// A positive v is damage. Health may go below zero, and the second check below tells the
    /// killing hit apart from later ones.
    /// </summary>
    private void HealthChange(int v)
    {
        health -= v;
        HitWhite();
        // Only the hit that takes health to zero kills; later hits in the same frame find it dead.
        if (health <= 0 && health + v > 0)
        {
            GameObject temp = PlayerManager.Instance.DeadVFXPool.SpawnObject(transform.position + Vector3.up * 1, Quaternion.identity);
            // Unity defers Destroy until the end of the frame, so transform.position is still
            // readable for the drops that follow.
            Object.Destroy(gameObject);
            CreatGoods(transform.position + Vector3.up * 1);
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
        SpriteRenderer sp = gameObject.GetComponent<SpriteRenderer>();
        sp.material = PlayerManager.Instance.Whitefrash_body;
        StartCoroutine(WhiteBack(sp));
    }
    /// <summary>
    /// Restores the default material after 0.05 s. This ends the white hit flash.
    /// </summary>
    private IEnumerator WhiteBack(SpriteRenderer sp)
    {
        yield return new WaitForSeconds(0.05f);
        sp.material = PlayerManager.Instance.default_body;


    }
    private void CreatGoods(Vector3 v)
    {
        // Picks one of four items with equal odds. The values are 0 to 3.
        int n = Random.Range(0, 4);
        switch (n)
        {
            
            case 0:
                PlayerManager.Instance.RingPool.SpawnObject(v, Quaternion.identity);
                break;
            case 1:
                PlayerManager.Instance.ShieldPool.SpawnObject(v, Quaternion.identity);
                break;
            case 2:
                PlayerManager.Instance.LaserPool.SpawnObject(v, Quaternion.identity);
                break;
            case 3:
                PlayerManager.Instance.SeparationPool.SpawnObject(v, Quaternion.identity);
                break;
            default:
                break;
        }

    }
}
