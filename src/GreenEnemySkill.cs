/*
 * Implements the green enemy's pull attack. While the hero stays inside this object's trigger, the
 * hero is dragged toward its centre at 12 units per second. GreenEnemyFSM.attack spawns it and
 * returns it to the pool after 0.5 s.
 */
using UnityEngine;

public class GreenEnemySkill : MonoBehaviour
{
    private float speed=12;
    private void Start()
    {
        
    }
    
    private void Update()
    {
        
    }
    private void OnTriggerStay2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "Hero")
        {
            // The hero's transform is moved directly, so this pull works alongside the hero's own
            // input movement.
            collision.transform.position=Vector3.MoveTowards(collision.transform.position,transform.position,speed*Time.deltaTime);
        }
    }
}
