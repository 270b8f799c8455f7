/*
 * A pickup that grants the ring tool. When enabled it launches in a random direction and freezes
 * after stopTime. While the hero is in the trigger, Q collects it for free, or buys it for Price
 * when IsOnSale. A collected ring flies to the hero; within 1.5 units it plays the tool sound,
 * sets PlayerManager.IsRing and goes back to RingPool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ToolRing : MonoBehaviour
{
    public float initR;
    public float speed = 2;
    public float OffsetR = 60;
    public float stopTime = 0.5f;
    public Transform Hero;
    public float PickSpeed = 5;

    private Rigidbody2D rigidbody2d;

    public int Price = 60;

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
        // This enable path does not show the price tag itself; Update shows Pri on the first frame
        // while IsOnSale is true.
        initR = Random.Range(-OffsetR, OffsetR);
        StartCoroutine(stop());
        rigidbody2d.gravityScale = 2;
        rigidbody2d.velocity = (Quaternion.AngleAxis(initR, new Vector3(0f, 0f, 1f)) * Vector3.up) * speed;
    }

    private void Update_PickItUp()
    {
        if (IsPickUp)
        {
            // Hero stays set while the item flies in, even after the hero leaves the trigger.
            transform.position = Vector3.MoveTowards(transform.position, Hero.position, PickSpeed * Time.deltaTime);
            // Collection happens at 1.5 units rather than on reaching the hero, so the item
            // disappears just before it overlaps.
            if (Vector3.Distance(transform.position, Hero.position) < 1.5f)
            {
                PlayerManager.Instance.PlayToolSource();
                PlayerManager.Instance.IsRing = true;
                PlayerManager.Instance.RingPool.ReturnObject(gameObject);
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
        // Example: with Money 100 and Price 60, pressing Q buys the ring and leaves 40; with Money
        // 59 the key press does nothing.
        if (Input.GetKeyDown(KeyCode.Q) && inArea && PlayerManager.Instance.Money >= Price)
        {
            PlayerManager.Instance.Money -= Price;
            Pri.SetActive(false);
            IsOnSale = false;
            IsPickUp = true;

        }
    }


    IEnumerator stop()
    {
        yield return new WaitForSeconds(stopTime);
        // Zeroing velocity and gravity ends the launch arc, so the ring rests where it stopped
        // until it is picked up.
        rigidbody2d.velocity = Vector2.zero;
        rigidbody2d.gravityScale = 0;
    }
}
