/*
 * Base behaviour for items the hero can collect or buy. The trigger callbacks record whether the
 * hero is in range. The Update_ helpers turn an E press into IsPickUp, either free or paid from
 * PlayerManager.Instance.Money. OnEnable_ImitateFallDown tosses the item upward briefly, then
 * freezes it in place.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Tools : MonoBehaviour
{
    [HideInInspector]
    public float initR;
    [HideInInspector]
    public Transform Hero;
    [HideInInspector]
    protected Rigidbody2D rigidbody2d;
    public float speed = 2f;
    public float OffsetR = 60;
    public float stopTime = 0.5f;
    public float PickSpeed = 5f;
    public GameObject Pri;
    public bool IsOnSale;
    public bool IsPickUp;
    public int Price;
    protected bool inArea;
    /// <summary>
    /// Only colliders tagged Hero count; their transform is kept while they overlap so callers know
    /// who is in range.
    /// </summary>
    protected void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "Hero")
        {
            inArea = true;
            Hero = collision.transform;
        }
    }
    protected void OnTriggerExit2D(Collider2D collision)
    {
        if(collision.tag == "Hero")
        {
            inArea = false;
            Hero = null;
        }
    }
    protected void Update_Interact()
    {
        if (Input.GetKeyDown(KeyCode.E) && inArea)
        {
            // No cost check here, unlike Update_Sale.
            IsPickUp = true;
        }
    }
    protected void Update_Sale()
    {    
        
        // The purchase goes through only when Money is at least Price and the item is not already
        // on its way, so Money never drops below zero here; Price 0 makes the item free.
        if (Input.GetKeyDown(KeyCode.E) && inArea && PlayerManager.Instance.Money >= Price && !IsPickUp)
        {
            PlayerManager.Instance.Money -= Price;
            // Hides the price display once the item is bought.
            Pri.SetActive(false);
            IsPickUp = true;
        }
    }
    /// <summary>
    /// Picks initR in degrees within plus or minus OffsetR and rotates straight up by it about z.
    /// For example, initR 30 with speed 2 gives a velocity of about (-1, 1.73). The stop coroutine
    /// later zeroes velocity and gravity after stopTime.
    /// </summary>
    protected void OnEnable_ImitateFallDown()
    {
        if (IsOnSale)
        {
            Pri.SetActive(true);
        }
        initR = UnityEngine.Random.Range(-OffsetR, OffsetR);
        StartCoroutine(stop());
        rigidbody2d.gravityScale = 2;
        rigidbody2d.velocity = Quaternion.AngleAxis(initR, new Vector3(0, 0, 1)) * Vector3.up *speed;
    }

    IEnumerator stop()
    {
        yield return new WaitForSeconds(stopTime);

        rigidbody2d.velocity = Vector2.zero;
        rigidbody2d.gravityScale = 0;
    }

}
