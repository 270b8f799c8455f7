/*
 * Moves along its forward axis at BulletSpeed units per second on each physics step, and destroys
 * itself when it touches a Wall.
 */
using UnityEngine;

public class MyBullet : MonoBehaviour
{

    private void FixedUpdate()
    {
        //Automove
        transform.position += transform.forward * Time.fixedDeltaTime * BulletSpeed;
    }

    public float BulletSpeed = 20f;



    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "Wall")
        {
            Destroy(gameObject);
        }
    }
}
