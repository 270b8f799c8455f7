/*
 * Shared projectile behaviour for hero bullets, boss bullets and ghosts. They are told apart by
 * IsHeroBullet and the whoBulletEffect string, which also picks the pool to return to and the hit
 * effect to spawn. A bullet moves either by one force impulse from a Vector2 Launch overload or,
 * after the Vector3 Launch, by steering toward a stored point each frame in Update. Trigger
 * contacts decide damage by tag and return the object to its pool.
 */
using System.Collections;
using System.Collections.Generic;
using Cinemachine;
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public bool IsHeroBullet;
    public bool IsGhost;
    public GameObject HitEffect;
    /// <summary>
    /// Fixed random skew of -90 to 90 degrees added to the homing heading, so tracking bullets
    /// curve in rather than fly straight.
    /// </summary>
    private float rotationAngle; 
    //追踪系数
    public bool IsTrack;
    private Vector3 target; 
    private float BulletSpeed;
    private bool HitTarget;
    private Rigidbody2D rigidbody2d;
    public string whoBulletEffect;
    private Animator animator;
    private CinemachineImpulseSource BulletImpulse;
    public float PauseTime;
    void Start()
    {
        
    }
    /// <summary>
    /// Resets per-use state because bullets are reused from pools; a hero bullet enabled while
    /// IsSeparation is set is returned after 6 seconds.
    /// </summary>
    private void OnEnable() {
        rotationAngle=Random.Range(-90,91);
        HitTarget=false;
        IsTrack=false;
        if(PlayerManager.Instance.IsSeparation&&IsHeroBullet==true)
        {
            StartCoroutine(BounceBulletDestory());
        }
    
    }
    void Awake()
    {
        animator =GetComponent<Animator>();
        rigidbody2d=GetComponent<Rigidbody2D>();
        if(IsHeroBullet==true)
        {
            BulletImpulse=GetComponent<CinemachineImpulseSource>();
        }
        
    }
    void Update()
    {
        if(IsTrack)
        {
           // Within 1 unit the bullet stops steering for the rest of this use and keeps its last
           // heading.
           if(Vector3.Distance(transform.position,target)<1)
           {
                HitTarget=true;
           }
           if(!HitTarget)
           {
               Vector3 v=target-transform.position;
               // Atan2(x, y) gives the angle from the up axis, so the bullet's up side faces the
               // target.
               float angle=360-Mathf.Atan2(v.x,v.y)*Mathf.Rad2Deg;
               // Example: a target straight to the right gives v=(1,0), Atan2 of 90, and angle
               // 270, which turns up to point right.
               transform.eulerAngles=new Vector3(0,0,angle);
               transform.rotation=transform.rotation*Quaternion.Euler(0,0,rotationAngle);
              transform.Translate(Vector3.up*BulletSpeed*Time.deltaTime);
               
           }
           else
           {
               transform.Translate(Vector3.up*BulletSpeed*Time.deltaTime);
           }
        }
    }

    public void Launch(Vector2 direction,float force)
    {
        if(IsHeroBullet)
        {
            PlayerManager.Instance.PlayHeroLaunchSource();
        }
        else
        {
            PlayerManager.Instance.PlayEnemyLaunchSource();
        }
        direction.Normalize();
        rigidbody2d.AddForce(direction*force);  
    }
    public void Launch(Vector2 direction,float force,float time)
    {
        // Picks the clip by comparing direction.x with the bullet's own x position.
        if(direction.x>transform.position.x)
        {
            animator.Play("Right");
        }
        else{
            animator.Play("Left");
        }
        // Integer Range, so Type is 0 to 3.
        int randomType=Random.Range(0,4);
        animator.SetFloat("Type",randomType);
        direction.Normalize();
        rigidbody2d.AddForce(direction*force);  
        Invoke("BulletDestory",time);
    }
    /// <summary>
    /// Homing launch: no force is applied, and Update moves the bullet at BulletSpeed units per
    /// second.
    /// </summary>
    public void Launch(Vector3 target,float BulletSpeed)
    {
        this.target=target;
        this.BulletSpeed=BulletSpeed;
        IsTrack=true;
    }

    private void OnTriggerEnter2D(Collider2D collision) {
        //人物自己的子弹与boss碰撞过后特效
        if(this.whoBulletEffect!="GhostVFX")
        {
            switch(collision.tag)
        {
            case "Wall":
            // Hero bullets under IsSeparation pass through walls and end on the 6-second timer
            // instead.
            if(PlayerManager.Instance.IsSeparation==false||!IsHeroBullet)
            {
            BulletDestory();
            this.BulletEffect();
            }
            break;

            case "Enemy":
            // Any hero bullet hitting an Enemy pauses the game briefly, shakes the camera, deals 1
            // damage and returns to its pool. BulletImpulse is only fetched for hero bullets,
            // which these are.
            if(IsHeroBullet&&!PlayerManager.Instance.IsSeparation)
            {
                PlayerManager.Instance.PlayHitSource();
                PlayerManager.Instance.HitPause(PauseTime);
                BulletImpulse.GenerateImpulse();
                collision.SendMessage("HealthChange",1);
                BulletDestory();
                this.BulletEffect();
            }
            else if(IsHeroBullet&&PlayerManager.Instance.IsSeparation)
            {
                PlayerManager.Instance.PlayHitSource();
                PlayerManager.Instance.HitPause(PauseTime);
                BulletImpulse.GenerateImpulse();
                collision.SendMessage("HealthChange",1);
                BulletDestory();
                this.BulletEffect();
            }
            break;

            case "Hero":
            if(!IsHeroBullet)
            {
                PlayerManager.Instance.PlayHitSource();
                BulletDestory();
                this.BulletEffect();
                collision.SendMessage("ChangeHealth",-1);
            }
            break;
        }
        }//Boss击中玩家后的特效
        else if(collision.tag=="Hero")
        {
            // Ghosts only damage the hero and are not returned on contact, so they keep flying
            // until their timed return.
            collision.SendMessage("ChangeHealth",-1);
        }
        
       
    }

    private void BulletEffect()
    {
        if(this.whoBulletEffect=="EnemyHitVFX")
        {
        PlayerManager.Instance.EnemyHitVFXPool.SpawnObject(transform.position,Quaternion.identity);
        }
        else if(this.whoBulletEffect=="HeroHitVFX")
        {
            PlayerManager.Instance.HeroHitVFXPool.SpawnObject(transform.position,Quaternion.identity);
        }
    }
    private void BulletDestory()
    {
        if(this.whoBulletEffect=="EnemyHitVFX")
        {
        PlayerManager.Instance.EnemyBulletPool.ReturnObject(gameObject);
        }
        else if(this.whoBulletEffect=="HeroHitVFX")
        {
        PlayerManager.Instance.HeroBulletPool.ReturnObject(gameObject);
        }
        else if(this.whoBulletEffect=="GhostVFX")
        {
        PlayerManager.Instance.GhostPool.ReturnObject(gameObject);
        }
        
    }
    private IEnumerator BounceBulletDestory()
    {
        yield return new WaitForSeconds(6);
        BulletDestory();
        this.BulletEffect();
    }
        
}
