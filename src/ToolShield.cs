/*
 * A pickup that grants the shield tool. When enabled it shows its price if it is on sale, pops out
 * at a random angle and stops after stopTime. While the hero is in the trigger, Q takes it for
 * free, or buys it when Money is at least Price. It then homes in on the hero and, within 1.5
 * units, plays the tool sound, sets PlayerManager.IsShield and returns itself to ShieldPool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ToolShield : MonoBehaviour
{
    public float initR;
    public float speed = 2;
    public float OffsetR = 60;
    public float stopTime = 0.5f;
    public Transform Hero;
    public float PickSpeed = 5;

    protected Rigidbody2D rigidbody2d;

    public int Price = 40;

    public GameObject Pri;

    public bool IsOnSale = false;

    public bool IsPickUp = false;

    public bool onetimego = false;

    private bool inArea = false;


    // Start is called before the first frame update
    void Start()
    {
        
    }
    void Awake()
    {
        rigidbody2d = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        if(IsOnSale)
        {
            Pri.SetActive(true);
            Update_Sale();
        }
        if(!IsOnSale)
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
            // MoveTowards moves at most PickSpeed times deltaTime per frame and never overshoots.
            // At 5 units per second and a 1/60 s frame, that is about 0.083 units a frame.
            transform.position = Vector3.MoveTowards(transform.position, Hero.position, PickSpeed * Time.deltaTime);
            if (Vector3.Distance(transform.position, Hero.position) < 1.5f)
            {
                PlayerManager.Instance.PlayToolSource();
                PlayerManager.Instance.IsShield = true;
                PlayerManager.Instance.ShieldPool.ReturnObject(gameObject);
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
            // Hero is only cleared when no pickup is in progress, so the item can keep flying
            // after the hero walks out of the trigger.
            if (!IsPickUp) Hero = null;
        }
    }

    void Update_Interact()
    {
        if (Input.GetKeyDown(KeyCode.Q) && inArea )
        {
            IsPickUp = true;
        }
    }
    void Update_Sale()
    {
        // Example: with Money 50 and Price 40, Q buys the shield and leaves 10; the same frame's
        // Update_Interact then sees IsOnSale false.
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
        // initR is a float in [-60, 60] with the default OffsetR, and it tilts the upward launch
        // by that many degrees about z.
        initR = Random.Range(-OffsetR, OffsetR);
        StartCoroutine(stop());
        rigidbody2d.gravityScale = 2;

        rigidbody2d.velocity = (Quaternion.AngleAxis(initR, new Vector3(0f, 0f, 1f)) * Vector3.up) * speed;
    }

    
    IEnumerator stop()
    {
        // WaitForSeconds uses scaled time, so while the game is paused the item keeps its launch
        // velocity frozen along with the physics until time resumes.
        yield return new WaitForSeconds(stopTime);
        rigidbody2d.velocity = Vector2.zero;
        rigidbody2d.gravityScale = 0;
    }

    
  
}
