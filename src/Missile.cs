/*
 * Runs a timed strike each time the object is enabled: a countdown marker for 1.75 s, a falling
 * marker for 0.5 s, then a blast for 0.84 s, after which the object goes back to PlayerManager's
 * MissilePool. Each stage coroutine starts the next one. The shared IsAttack flag is true only
 * during the blast, and in that window any Hero staying in the trigger is sent Die.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Missile : MonoBehaviour
{
    bool IsAttack;
    private Animator animator;
    public GameObject MissileCountDown;
    public GameObject MissileDown;
    public GameObject MissileBlast;
    private AudioSource audioSource;
    public AudioClip MissileBlastSource;
    void Start()
    { 
    }
    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        animator = GetComponent<Animator>();
    }

    private void OnEnable()
    {
        // Pooled missiles are enabled again and again, so the flag and all three stage visuals are
        // reset here before the sequence restarts.
        IsAttack = false;
        MissileCountDown.SetActive(false);
        MissileDown.SetActive(false);
        MissileBlast.SetActive(false);
        StartCoroutine(CountDownStage());
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    IEnumerator CountDownStage()
    {
        MissileCountDown.SetActive(true);
        yield return new WaitForSeconds(1.75f);
        StartCoroutine(DownStage());
    }
    IEnumerator DownStage()
    {
        MissileCountDown.SetActive(false);
        MissileDown.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(BlastStage());
    }
    IEnumerator BlastStage()
    {
        IsAttack = true;
        audioSource.PlayOneShot(MissileBlastSource, PlayerManager.Instance.SourceVolume);
        MissileDown.SetActive(false);
        MissileBlast.SetActive(true);
        yield return new WaitForSeconds(0.84f);
        PlayerManager.Instance.MissilePool.ReturnObject(gameObject);
        
    }

    void OnTriggerStay2D(Collider2D collision)
    {
        if(IsAttack && collision.tag == "Hero")
        {
            collision.SendMessage("Die");
        }


    }
}
