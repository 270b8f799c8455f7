/*
 * Controls the hero each physics step. It checks for death and ring revival, counts down post-hit
 * protection, runs dashes, orbits the shield, moves from the input axes and aims the gun at the
 * mouse. It then fires either the laser or pooled bullets, depending on PlayerManager's flags.
 * Mouse and dash presses are latched in Update and cleared at the end of FixedUpdate, so the
 * physics step sees each press exactly once. Health lives in PlayerManager: enemies reach
 * ChangeHealth by message, and each accepted hit opens a short protection window.
 */
using System.Collections;
using System.Collections.Generic;
using Cinemachine;
using UnityEngine;


public class HeroControl : MonoBehaviour
{

    private Animator animator;
    public GameObject bullet;
    Vector2 MoveDirection=new Vector2(0,0);
    Vector3 MousePos;
    private AudioSource audioSource;
    EdgeCollider2D edgeCollider2d;
    /// <summary>
    /// Holds the two points of the laser's edge collider, which are rewritten on every step the
    /// laser is firing.
    /// </summary>
    Vector2[]collidepos=new Vector2[2];

    public Camera cam;
    public Rigidbody2D rigidbody2d;
    public LineRenderer laser;

    public GameObject LaserHitVFX;
    public GameObject Gun;
    public GameObject Muzzle;
    public GameObject LaserCheck;




    public GameObject Shield;
    public float ShieldRotationSpeed = 5f;
    public float ShieldAngleSpeed = 150f;
    /// <summary>
    /// Counts the seconds until the next bullet. It keeps counting down while the button is not
    /// held.
    /// </summary>
    private float LaunchTimer = 0f;
    private Vector2 LaunchDirection;
    private bool isShootingBullet;
    public bool isShootingLaser;
    /// <summary>
    /// Accumulates the shield's rotation in degrees. It grows without bound.
    /// </summary>
    float ShieldAngle;

    //震动
    public float LaunchShakeTime;
    public float LaunchShakeStrength;

    public float HitPausetime;
    public float HitShakeTime;
    public float HitShakeStrength;
    public CinemachineImpulseSource MyImpulse;

    //冲刺
    public float DashSpeed =1000;
    public float DashTime = 2f;
    float Dashtimer = 0;
    bool isDashing;
    public GameObject DashVFXUP;
    public GameObject DashVFXDOWN;
    public GameObject DashVFXLEFT;
    public GameObject DashVFXRIGHT;
    public GameObject RespawnVFX;
    /// <summary>
    /// Remembers which of the four dash effects is active, so it can be hidden when the dash ends.
    /// </summary>
    private GameObject DASH;

    //碰撞无敌
    bool isProtecting = false;
    private float ProtectedTime = 0.5f;
    private float Protecttimer;
    
    // One-frame presses, kept from Update until the next physics step reads them.
    bool MouseDown, MouseUp, DashDown;



    private void Start()
    {
        audioSource = GetComponent<AudioSource>();
        MyImpulse=GetComponent<CinemachineImpulseSource>();
        edgeCollider2d = LaserCheck.transform.GetComponent<EdgeCollider2D>();
        animator = GetComponent<Animator>();
        rigidbody2d = GetComponent<Rigidbody2D>();
        laser.enabled=false;
        // Publishes the hero's transform through PlayerManager for other objects to read.
        PlayerManager.Instance.HeroPos = this.gameObject.transform;
    }

    private void Update()
    {
        // A frame may run no physics step, or several, so presses are collected here.
        MouseDown |= Input.GetMouseButtonDown(0);
        MouseUp |= Input.GetMouseButtonUp(0);
        DashDown |= Input.GetKeyDown(KeyCode.LeftShift);
    }
    private void FixedUpdate()
    {
        // Death is checked first, so a ring revival's protection applies to any hits later in the
        // same step.
        HeroDie();

        //无碰撞判定
        if (isProtecting)
        {
            // Inside FixedUpdate, Time.deltaTime returns the fixed step, so protection lasts about
            // 0.5 s of physics time.
            Protecttimer += Time.deltaTime;
            if (Protecttimer >= ProtectedTime)
            {
                isProtecting = false;
                Protecttimer = 0;
            }
        }


        Dash();
        // This method activates the shield while IsShield holds, but nothing here deactivates it.
        if(PlayerManager.Instance.IsShield)
        {
            Shield.SetActive(true);
            ForToolShield();
        }

        float x = Input.GetAxis("Horizontal");

        // Movement moves the transform directly, while dashing drives the rigidbody's velocity, so
        // the two add together during a dash.
        transform.Translate(Vector3.right * x * PlayerManager.Instance.MoveSpeed * Time.deltaTime, Space.World);

        float y = Input.GetAxis("Vertical");

        transform.Translate(Vector3.up * y * PlayerManager.Instance.MoveSpeed * Time.deltaTime, Space.World);

        Vector2 move = new Vector2(x, y);

        

        // MoveDirection keeps the last non-zero input. Facing and dash direction therefore survive
        // standing still.
        if (!Mathf.Approximately(x, 0.0f) || !Mathf.Approximately(y, 0.0f))
        {
            
                MoveDirection.Set(move.x,move.y);
                MoveDirection.Normalize();
            
            
        }
        animator.SetFloat("MoveX", MoveDirection.x);
        animator.SetFloat("MoveY", MoveDirection.y);
        // The speed reaches about 1.41 on diagonals, because the raw input vector is not
        // normalized here.
        animator.SetFloat("Speed", move.magnitude);

        MousePos = cam.ScreenToWorldPoint(Input.mousePosition);
        // Aims from a point 1 unit above the hero's pivot to the mouse's world position.
        LaunchDirection = (MousePos - (transform.position+ Vector3.up * 1)).normalized;


        // Turns the aim into a z rotation in degrees. For example, an aim of (0,1) gives 90 and an
        // aim of (-1,0) gives 180.
        float angle = Mathf.Atan2(LaunchDirection.y, LaunchDirection.x) * Mathf.Rad2Deg;
        Gun.transform.eulerAngles = new Vector3(0, 0, angle);
            


        if (PlayerManager.Instance.IsLaser)
        {
            if (MouseDown)
            {
                audioSource.Play();
                laser.enabled = true;
                isShootingLaser = true;
            }
            if (MouseUp)
            {
                audioSource.Stop();
                laser.enabled = false;
                isShootingLaser = false;
                LaserHitVFX.SetActive(false);
            }
            if (isShootingLaser)
            {
                audioSource.volume = 5f;
                // Casts up to 30 units from the muzzle along the aim, hitting only colliders on
                // the Default layer.
                RaycastHit2D hit = Physics2D.Raycast(Muzzle.transform.position, LaunchDirection, 30, LayerMask.GetMask("Default"));
                // If the ray hits nothing, the beam ends 30 units out.
                if (hit.collider == null) hit.point = (Vector2)Muzzle.transform.position + LaunchDirection * 30;
                // The points are offsets from the hero's position. The beam starts 1 unit up and
                // ends at the hit point, so a hero at (2,0) with a hit at (5,4) gets an end point
                // of (3,4).
                collidepos[0] = new Vector2(0, 1);
                collidepos[1] = new Vector2(hit.point.x - transform.position.x, hit.point.y - transform.position.y);


                edgeCollider2d.points=collidepos;
                laser.SetPosition(0, Muzzle.transform.position);
                laser.SetPosition(1, hit.point);
                LaserHitVFX.transform.position = hit.point;

                LaserHitVFX.SetActive(true);
            }
            
        }
        else
        {
            // Holding the button fires every LaunchSpeed seconds. Releasing it sets the timer to
            // 0, so the next press fires at once.
            if (MouseDown)
            {
                isShootingBullet = true;
            }
            if (MouseUp)
            {
                isShootingBullet = false;
                LaunchTimer = 0;
            }
            if (isShootingBullet)
            {

                if (LaunchTimer <= 0f)
                {
                    Launch();


                    LaunchTimer = PlayerManager.Instance.LaunchSpeed;


                }
                else
                {
                    LaunchTimer -= Time.deltaTime;

                }
            }
            else
            {
                LaunchTimer -= Time.deltaTime;
            }
        }
        // Presses are cleared only after this step has used them. Presses from frames without a
        // physics step carry over to the next one.
        MouseDown = MouseUp = DashDown = false;
    }
    private void Launch()
    {
        GameObject HeroBullet=PlayerManager.Instance.HeroBulletPool.SpawnObject(Muzzle.transform.position, Quaternion.identity);
        // Bullet speed is BulletSpeed plus MoveSpeed.
        HeroBullet.GetComponent<Bullet>().Launch(LaunchDirection, PlayerManager.Instance.BulletSpeed + PlayerManager .Instance.MoveSpeed);
        animator.SetTrigger("Launch");
    }
    private void HeroDie()
    {
        // Without a ring, the hero clears the saved State, plays the death effect and deactivates.
        // With a ring, it spends the ring, gains 1 health and becomes protected. For example, 0
        // health becomes 1. Die sets -100, which one revival only raises to -99, so the next step
        // deactivates the hero.
        if (PlayerManager.Instance.HeroHealth <= 0 && !PlayerManager.Instance.IsRing)
        {
            PlayerPrefs.SetInt("State", 0);
            GameObject temp = PlayerManager.Instance.DeadVFXPool.SpawnObject(transform.position + Vector3.up * 1, Quaternion.identity);
            PlayerManager.Instance.DeadVFXPool.ReturnObjectForTime(temp, 3f);
            gameObject.SetActive(false);
        }
        else if (PlayerManager.Instance.HeroHealth <= 0 && PlayerManager.Instance.IsRing)
        {
            PlayerManager.Instance.PlayRespwanSource();
            GameObject temp = PlayerManager.Instance.RespawnPool.SpawnObject(transform.position + Vector3.up * 1, Quaternion.identity);
            PlayerManager.Instance.RespawnPool.ReturnObjectForTime(temp, 1f);
            isProtecting = true;
            PlayerManager.Instance.HeroHealth += 1;
            PlayerManager.Instance.IsRing = false;
        }
    }
    public void Die()
    {
        PlayerManager.Instance.HeroHealth = -100;
    }
    public void Reborn(Vector3 site)
    {
        transform.position = site;
    }
    /// <summary>
    /// A dash starts on a latched Shift press and lasts DashTime seconds. Its effect follows the
    /// dominant axis of MoveDirection: a tie goes horizontal, and a zero component counts as right
    /// or up.
    /// </summary>
    void Dash()
    {
        if(!isDashing)
        {
            if (DashDown)
            {
                if (Mathf.Abs(MoveDirection.x) >= Mathf.Abs(MoveDirection.y))
                {
                    if (MoveDirection.x >= 0)
                    {

                        DashVFXRIGHT.SetActive(true);
                        DASH = DashVFXRIGHT;

                    }
                    else
                    {

                        DashVFXLEFT.SetActive(true);
                        DASH = DashVFXLEFT;
                    }
                }
                else
                {
                    if (MoveDirection.y >= 0)
                    {
                        DashVFXUP.SetActive(true);
                        DASH = DashVFXUP;
                    }
                    else
                    {
                        DashVFXDOWN.SetActive(true);
                        DASH = DashVFXDOWN;
                    }
                }




                isDashing = true;
                Dashtimer = DashTime;
            }
        }
        else
        {
            Dashtimer -= Time.deltaTime;
            if (Dashtimer <= 0)
            {
                rigidbody2d.velocity = new Vector2(0f, 0f);
                isDashing = false;
                DASH.SetActive(false);
                
               
            }
            else
            {
                // Velocity is set again on every step of the dash, so other changes to velocity
                // during the dash last only one step.
                rigidbody2d.velocity = MoveDirection.normalized * DashSpeed;
            }
             



            
        }

    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        // A wall contact zeroes the velocity, but the dash timer keeps running.
        if (isDashing)
        {
            if(collision.gameObject.tag == "Wall")
            {
                rigidbody2d.velocity = new Vector2(0f, 0f);

            }

        }


    }
    /// <summary>
    /// Enemies send -1 here, so n is added to health. Hits that arrive inside the protection window
    /// are ignored, apart from revival, which only lasts ProtectedTime.
    /// </summary>
    public void ChangeHealth(int n)
    {
        if (!isProtecting)
        {
            LaunchShake();
            PlayerManager.Instance.HitPause(HitPausetime);
            PlayerManager.Instance.HeroHealth += n;
            HitWhite();
            isProtecting = true;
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

    void RecoverEnergy()
    {
    }
    /// <summary>
    /// Turning the shield while moving it along its own right axis traces a circle. At 5 units/s
    /// and 150 degrees/s the radius is about 5 / 2.62 ≈ 1.9 units.
    /// </summary>
    void ForToolShield()
    {

        Shield.transform.eulerAngles = new Vector3(0, 0, ShieldAngle);
        ShieldAngle += ShieldAngleSpeed * Time.deltaTime;
        Shield.transform.Translate(Vector3.right * ShieldRotationSpeed * Time.deltaTime);

    }
    /// <summary>
    /// Fires the Cinemachine impulse, which shakes the camera on each accepted hit.
    /// </summary>
    void LaunchShake()
    {
        
        MyImpulse.GenerateImpulse();

    }
}
