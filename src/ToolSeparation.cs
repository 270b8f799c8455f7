/*
 * A pickup that grants the separation tool. When enabled it shows its price tag if it is on sale,
 * then launches in a random direction and freezes after stopTime. With the hero in the trigger, Q
 * collects it for free or buys it when Money covers Price. The collected item moves toward the
 * hero; at under 1.5 units it plays the tool sound, sets PlayerManager.IsSeparation and returns to
 * SeparationPool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ToolSeparation : MonoBehaviour
{
    public float initR;
    public float speed = 2;
    public float OffsetR = 60;
    public float stopTime = 0.5f;
    public Transform Hero;
    public float PickSpeed = 5;

    protected Rigidbody2D rigidbody2d;

    public int Price = 70;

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
        OnEnable_ImitateFallDown();
    }

    private void Update_PickItUp()
    {
        if (IsPickUp)
        {
            // Moves at PickSpeed units per second toward the hero; Hero stays set while it flies in.
            transform.position = Vector3.MoveTowards(transform.position, Hero.position, PickSpeed * Time.deltaTime);
            // Example: starting 4 units away at PickSpeed 5, it reaches the 1.5-unit radius after
            // moving 2.5 units, about 0.5 s.
            if (Vector3.Distance(transform.position, Hero.position) < 1.5f)
            {
                PlayerManager.Instance.PlayToolSource();
                PlayerManager.Instance.IsSeparation = true;
                PlayerManager.Instance.SeparationPool.ReturnObject(gameObject);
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
            // Hero is kept while IsPickUp is set, so that Update_PickItUp can keep chasing the
            // hero after it leaves the trigger.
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
        // Example: with Money 70 and Price 70 the purchase goes through, because the check is >=,
        // and leaves Money at 0.
        if (Input.GetKeyDown(KeyCode.Q) && inArea && PlayerManager.Instance.Money >= Price)
        {
            PlayerManager.Instance.Money -= Price;
            Pri.SetActive(false);
            IsOnSale = false;
            IsPickUp = true;

        }
    }

    protected void OnEnable_ImitateFallDown()
    {
        if (IsOnSale)
        {
            Pri.SetActive(true);
        }
        // Example: an initR of -60 turns Vector3.up 60 degrees clockwise about z, giving a
        // velocity of about (1.73, 1) at speed 2.
        initR = Random.Range(-OffsetR, OffsetR);
        StartCoroutine(stop());
        rigidbody2d.gravityScale = 2;

        rigidbody2d.velocity = (Quaternion.AngleAxis(initR, new Vector3(0f, 0f, 1f)) * Vector3.up) * speed;
    }

    IEnumerator stop()
    {
        yield return new WaitForSeconds(stopTime);
        // After stopTime (0.5 s by default) velocity and gravity are zeroed, which holds the item
        // still in the air where its arc ended.
        rigidbody2d.velocity = Vector2.zero;
        rigidbody2d.gravityScale = 0;
    }
}
