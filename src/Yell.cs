/*
 * Plays yellSource through the attached AudioSource at random intervals of 10 to 20 seconds, at
 * three times PlayerManager's SourceVolume. After each yell a new interval is drawn and the timer
 * restarts.
 */
using System;
using UnityEngine;

public class Yell : MonoBehaviour
{
    AudioSource audioSource;
    public AudioClip yellSource;
    private float yellTime;
    private float timer;
    // Start is called before the first frame update
    void Start()
    {
        
    }
    private void Awake()
    {
        yellTime = UnityEngine.Random.Range(10f, 20f);
        timer = 0;
        audioSource = GetComponent<AudioSource>();
    }

    private void Update()
    {
        if(timer >= yellTime)
        {
            audioSource.PlayOneShot(yellSource, PlayerManager.Instance.SourceVolume * 3);
            yellTime = UnityEngine.Random.Range(10f, 20f);
            timer = 0;
        }
        else
        {
            timer += Time.deltaTime;
        }
    }
}
