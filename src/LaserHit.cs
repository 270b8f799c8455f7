using UnityEngine;

/// <summary>
/// Deals 1 damage to each enemy it stays on, gated by a shared timer that only advances on enemy
/// contacts where no hit lands.
/// </summary>
public class LaserHit : MonoBehaviour
{
    private float timer;
    public float hitGap = 0.1f;
    public HeroControl hero;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerStay2D(Collider2D collision)
    {
        // The timer is shared across all enemies touched, so several enemies in the beam split the
        // hit rate.
        if(collision.tag == "Enemy" && timer > hitGap && hero.isShootingLaser)
        {
            collision.SendMessage("HealthChange", 1);
            timer = 0;
        }
        else if (collision.tag == "Enemy")
        {
            timer += Time.deltaTime;
        }
    }
}
