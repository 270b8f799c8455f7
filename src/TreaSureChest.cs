/*
 * Chest that shows a prompt while the hero stands in its trigger and opens once on E. Opening
 * plays the ChestTurn animation and spawns one random item from the PlayerManager pools one unit
 * below the chest.
 */
using System;
using UnityEngine;

public class TreaSureChest : MonoBehaviour
{
    Animator animator;
    public GameObject Interact;
    bool isOpen;
    bool inArea;
    // Start is called before the first frame update
    void Start()
    {
        
    }
    private void Awake()
    {
        animator = GetComponent<Animator>();
        // The prompt starts hidden and appears only when a hero enters the trigger.
        Interact.SetActive(false);
    }
    private void Update()
    {
        // The chest opens once; after that E does nothing, even for a hero still inside.
        if (Input.GetKeyDown(KeyCode.E) && inArea && !isOpen)
        {
            isOpen = true;
            Interact.SetActive(false);
            animator.Play("ChestTurn");
            // Spawns one unit below the chest's position.
            CreatGoods(transform.position - Vector3.up);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Once the chest is open, entering no longer shows the prompt or sets inArea.
        if(collision.tag == "Hero" && !isOpen)
        {
            Interact.SetActive(true);
            inArea = true;
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Hero")
        {
            Interact.SetActive(false);
            inArea = false;
        }
    }
    private void CreatGoods(Vector3 v)
    {
        // Random.Range with ints excludes the upper bound, so this yields 0 to 3 with equal
        // chance, one value for each of the four item pools.
        switch (UnityEngine.Random.Range(0, 4))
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
