/*
 * Pooled health pickup. On each enable it is flung upward at a random tilt under gravity, then
 * frozen in place after stopTime. Once the hero's trigger touches it, it slides to the hero, adds
 * one to HeroHealth and returns itself to BloodPotsPool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class BloodPots : MonoBehaviour
{
    public float speed=2f;
    public float OffsetR=60;
    public float initR;
    public float stopTime=0.5f;
    public float PickSpeed=5f;
    private bool hasTarget;
    public Transform Hero;

    private Rigidbody2D rigidbody2d;

    
    void Start()
    {
    }
    /// <summary>
    /// Resets hasTarget for reuse from the pool; Awake has already cached rigidbody2d before this
    /// runs.
    /// </summary>
    private void OnEnable() {
        hasTarget=false;
        initR=Random.Range(-OffsetR,OffsetR);
        StartCoroutine(stop());
        rigidbody2d.gravityScale=2;
        // Rotating up by initR about z: 0 gives straight up, and +60 tilts it 60 degrees to the
        // left.
        rigidbody2d.velocity=(Quaternion.AngleAxis(initR,new Vector3(0,0,1))*Vector3.up)*speed;
    }
        IEnumerator stop(){
            yield return new WaitForSeconds(stopTime);
            rigidbody2d.velocity=Vector2.zero;
            rigidbody2d.gravityScale=0;
        }
    private void Awake() {
        
        rigidbody2d=GetComponent<Rigidbody2D>(); 
    }
    
    void Update()
    {
       if(hasTarget)
       {
           transform.position=Vector3.MoveTowards(transform.position,Hero.position,PickSpeed*Time.deltaTime);
           if(Vector3.Distance(transform.position,Hero.position)<0.1f)
           {
                PlayerManager.Instance.HeroHealth++;
                PlayerManager.Instance.BloodPotsPool.ReturnObject(gameObject);
           }
       }
    }

    private void OnTriggerEnter2D(Collider2D collision) {
        if(collision.tag=="Hero")
        {
            hasTarget=true;
            Hero=collision.transform;
        }
    }
}
