/*
 * Shows the hero's health as a row of heart objects. On start it may restore health from
 * PlayerPrefs. After that it compares the last visible heart index with HeroHealth every frame and
 * adds or drops one heart per frame, with creation and drop animations. Hiding a dropped heart is
 * delayed until its animation finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HeartUI : MonoBehaviour
{
    private AudioSource audioSource;
    public AudioClip ColletBloodPotSource;
    /// <summary>
    /// Index i is the heart for health point i+1, so health 3 shows hearts 0 to 2.
    /// </summary>
    public GameObject[] HeartGrop=new GameObject[21];
    public int interatorForHealth;

    private void Start()
    {
        // HeroDie writes State 0. Any other saved value restores the saved health.
        if (PlayerPrefs.GetInt("State") != 0)
        {
            PlayerManager.Instance.HeroHealth = PlayerPrefs.GetInt("Health");

        }
        for (int i = 0; i < PlayerManager.Instance.HeroHealth; i++)
        {
            HeartGrop[i].SetActive(true);
        }
        // Tracks the index of the highest shown heart, which is -1 when there is no health.
        interatorForHealth=PlayerManager.Instance.HeroHealth-1;
    }
    private void Awake()
    {
        
        audioSource = GetComponent<AudioSource>();
    }
    private void Update()
    {
        // A change of several points plays out over several frames. For example, a drop from 5 to
        // 3 health drops heart 4 and then heart 3 on consecutive frames.
        if (interatorForHealth != PlayerManager.Instance.HeroHealth-1)
        {
            // One heart is removed or added a frame until the hearts match health; none below the first.
            if(interatorForHealth>PlayerManager.Instance.HeroHealth-1 && interatorForHealth>=0) 
            {
                HealthDrop(interatorForHealth);
                interatorForHealth--;
            }
            else if(interatorForHealth <PlayerManager.Instance.HeroHealth-1) 
            {
                HeartEnhance(interatorForHealth+1);
                interatorForHealth++;
            
            }
        }
        
    }
    void HeartEnhance(int v)
    {
        // Plays the pickup sound at the shared volume each time a heart is added back.
        audioSource.PlayOneShot(ColletBloodPotSource,PlayerManager.Instance.SourceVolume);
        HeartGrop[v].SetActive(true);
        HeartGrop[v].GetComponent<Animator>().Play("HeartCreat");
    }
    void HealthDrop(int v)
    {
        HeartGrop[v].GetComponent<Animator>().Play("HeartDrop");

        StartCoroutine(DestroyHeart(v));
    }
    /// <summary>
    /// Waits for the drop animation before hiding the heart, unless health has come back to cover it.
    /// </summary>
    IEnumerator DestroyHeart(int v)
    {
        yield return new WaitForSeconds(0.4f);
        if (PlayerManager.Instance.HeroHealth <= v)
        {
            HeartGrop[v].SetActive(false);
        }
    }
}
