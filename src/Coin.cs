/*
 * Animates a pooled coin drop. On each enable the coin hops upward at a random tilt under gravity
 * and then freezes in place. Once the hero touches its trigger, it flies to the hero. On arrival
 * it adds one to Money, plays the pickup sound and returns itself to CoinPool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Coin : MonoBehaviour
{
    public float speed = 2f;
    public float initR;
    public float OffsetR = 60f;
    public float stopTime=0.5f;
    public float PickSpeed=5;
    private bool hasTarget;
    public Transform Hero;
    Rigidbody2D rigidbody2d;
    private void Start()
    {
        
    }
    /// <summary>
    /// Runs on every spawn from the pool. Because of that, state from the coin's previous use is
    /// reset here and not in Start.
    /// </summary>
    private void OnEnable()
    {
        hasTarget = false;
        // The tilt is up to OffsetR degrees either side of straight up. With the default of 60,
        // launches range from 60 degrees left to 60 degrees right of vertical.
        initR = Random.Range(-OffsetR, OffsetR);
        StartCoroutine(stop());
        rigidbody2d.gravityScale = 2;
        rigidbody2d.velocity = Quaternion.AngleAxis(initR, new Vector3(0, 0, 1)) * Vector3.up *speed;

    }
    /// <summary>
    /// Unity runs Awake before the first OnEnable, so rigidbody2d is set before OnEnable uses it.
    /// </summary>
    private void Awake()
    {
        rigidbody2d = GetComponent<Rigidbody2D>();
    }
    private void Update()
    {
        if (hasTarget)
        {
            transform.position=Vector3.MoveTowards( transform.position, Hero.position, PickSpeed * Time.deltaTime);
            // Pickup is counted once the coin is within 0.1 units of the hero.
            if (Vector3.Distance(transform.position, Hero.position) < 0.1f)
            {
                PlayerManager.Instance.PlayMoneySource();
                PlayerManager.Instance.Money++;
                PlayerManager.Instance.CoinPool.ReturnObject(gameObject);
            }
        }
    }
    /// <summary>
    /// After stopTime seconds this zeroes velocity and gravity, so the coin stays wherever the hop
    /// left it.
    /// </summary>
    IEnumerator stop()
    {
        yield return new WaitForSeconds(stopTime);
        rigidbody2d.velocity =Vector2.zero;
        rigidbody2d.gravityScale = 0;
    }
    /// <summary>
    /// Only OnEnable clears hasTarget. A coin the hero has touched keeps homing even if the hero
    /// leaves the trigger.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "Hero")
        {
            hasTarget = true;
            Hero = collision.transform;
        }
    }
}
