/*
 * Keeps its sprite fully transparent from Awake on, and makes it opaque when a collider tagged
 * Hero enters its trigger.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MiniMap : MonoBehaviour
{
    SpriteRenderer sr;
    void Awake()
    {
        sr = GetComponent<SpriteRenderer>();
        sr.color = new Color(1f, 1f, 1f, 0f);
        
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "Hero")
        {
            sr.color = new Color(1f, 1f, 1f, 1f);
        }
    }
}
