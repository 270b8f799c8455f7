/*
 * A pickup that grants the laser tool. When enabled it pops out in a random direction and stops
 * after stopTime. While the hero is inside its trigger, pressing Q picks it up for free, or, when
 * IsOnSale, buys it if Money covers Price. Once picked up it flies to the hero. Within 1.5 units
 * it plays the tool sound, sets PlayerManager.IsLaser and returns itself to LaserPool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ToolLaser : MonoBehaviour
{
    public float initR;
    public float speed = 2;
    public float OffsetR = 60;
    public float stopTime = 0.5f;
    public Transform Hero;
    public float PickSpeed = 5;

    private Rigidbody2D rigidbody2d;

    public int Price = 90;

    public GameObject Pri;

    public bool IsOnSale = false;

    public bool IsPickUp = false;

    public bool onetimego = false;

    private bool inArea = false;


    void Awake()
    {
        rigidbody2d = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        // Both checks run in the same frame. After a purchase clears IsOnSale, Update_Interact
        // runs straight away, and because GetKeyDown is still true it just sets IsPickUp again.
        if (IsOnSale)
        {
            Pri.SetActive(true);
            Update_Sale();
        }
        if (!IsOnSale)
        {
            Update_Interact();
        }
        Update_PickItUp();
    }
    private void OnEnable()
    {
        OnEnable_ImitateFallDown();
    }

    private void Update_PickItUp()
    {
        if(IsPickUp)
        {
            // Hero stays set while the item flies in, even after the hero leaves the trigger.
            transform.position = Vector3.MoveTowards(transform.position, Hero.position, PickSpeed * Time.deltaTime);
            if (Vector3.Distance(transform.position, Hero.position) < 1.5f)
            {
                PlayerManager.Instance.PlayToolSource();
                PlayerManager.Instance.IsLaser = true;
                PlayerManager.Instance.LaserPool.ReturnObject(gameObject);
                // Clearing IsPickUp here leaves the pooled object idle for its next spawn;
                // IsOnSale stays false after a purchase.
                onetimego = false;
                IsPickUp = false;

            }
        }


    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Hero")
        {
            inArea = true;
            Hero = collision.transform;
        }
    }
    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Hero")
        {
            inArea = false;
            if (!IsPickUp) Hero = null;
        }
    }

    void Update_Interact()
    {
        if (Input.GetKeyDown(KeyCode.Q) && inArea)
        {
            IsPickUp = true;
        }
    }
    void Update_Sale()
    {
        if (Input.GetKeyDown(KeyCode.Q) && inArea && PlayerManager.Instance.Money >= Price)
        {
            PlayerManager.Instance.Money -= Price;
            Pri.SetActive(false);
            IsOnSale = false;
            IsPickUp = true;

        }
    }

    void OnEnable_ImitateFallDown()
    {
        if (IsOnSale)
        {
            Pri.SetActive(true);
        }
        // Example: with OffsetR 60, an initR of 30 rotates Vector3.up 30 degrees counter-clockwise
        // about z. At speed 2 the launch velocity is about (-1, 1.73), pulled down by gravity
        // scale 2.
        initR = Random.Range(-OffsetR, OffsetR);
        StartCoroutine(stop());
        rigidbody2d.gravityScale = 2;
        rigidbody2d.velocity = (Quaternion.AngleAxis(initR, new Vector3(0f, 0f, 1f)) * Vector3.up) * speed;
    }
    IEnumerator stop()
    {
        yield return new WaitForSeconds(stopTime);
        rigidbody2d.velocity = Vector2.zero;
        rigidbody2d.gravityScale = 0;
    }
}
