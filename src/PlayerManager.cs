/*
 * Holds the shared run state: hero health, energy, money and four tool flags. It also holds the
 * audio clips and the object pools that other scripts use. Those scripts reach it through the
 * static Instance, which is set in Awake, so they must use it only after that. Update copies Money
 * into the MoneyValue text every frame. SaveSetting writes money, health and the tool flags to
 * PlayerPrefs, and Start reads them back only when the "State" preference is nonzero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerManager : MonoBehaviour
{
    public int HeroHealth = 6;

    public int Energy = 30;


    public float RefreshTime = 0.8f;


    public float BulletSpeed = 90f;

    public float LaunchSpeed = 0.5f;


    public float MoveSpeed;

    public Transform HeroPos;

    private AudioSource audioSource;
    public AudioClip CollectMoneySource;

    public AudioClip CollectToolSource;

    public AudioClip EnemyLaunchSource;

    public AudioClip HeroLaunchSource;

    public AudioClip HitSource;

    public AudioClip RespawnSource;

    public float SourceVolume = 5;

    public float CharaterSourceVolume = 0.5f;

    private static PlayerManager instance;
    public static PlayerManager Instance
    {
        get { return instance; }
        set { instance = value; }
    }

    //object position and pool
    public ObjecPool HeroBulletPool;

    public ObjecPool EnemyBulletPool;

    public ObjecPool GreenEnemyAttackPool;

    public ObjecPool CoinPool;

    public ObjecPool DeadVFXPool;

    public ObjecPool EnemyHitVFXPool;

    public ObjecPool HeroHitVFXPool;

    public ObjecPool MissilePool;

    public ObjecPool GhostPool;

    public ObjecPool HinderPool;

    public ObjecPool RespawnPool;

    public ObjecPool PortalPool;

    public ObjecPool BloodPotsPool;

    public ObjecPool RingPool;

    public ObjecPool LaserPool;

    public ObjecPool SeparationPool;

    public ObjecPool ShieldPool;

    public Material default_body;

    public Material Whitefrash_body;

    public int Money = 99;

    public GameObject HinderComposite;

    public Text MoneyValue;

    public bool BossHasTarget;

    public bool IsRing = false;

    public bool IsShield = false;

    public bool IsSeparation = false;

    public bool IsLaser = false;

    // Start is called before the first frame update
    void Start()
    {
        // GetInt returns 0 for a missing key, so a first launch and a game started from MainMenu
        // both keep the inspector defaults.
        if (PlayerPrefs.GetInt("State") != 0)
        {
            LoadSetting();
        }

    }

    // Update is called once per frame
    void Update()
    {
        MoneyValue.text = Money.ToString();
    }

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        // Each PlayerManager that wakes replaces Instance, so scripts calling Instance in Start or
        // later get the most recently awakened one.
        instance = this;
    }

    public void HitPause(float duration)
    {
        StartCoroutine(Pause(duration));
    }

    IEnumerator Pause(float duration)
    {
        // duration is counted in sixtieths of a second of real time: a duration of 6 gives 6 / 60
        // = 0.1 s of frozen time.
        float pause = duration / 60;
        Time.timeScale = 0;
        // Realtime wait is needed because scaled time is stopped; afterwards time runs again
        // unless the pause menu is open.
        yield return new WaitForSecondsRealtime(pause);
        Time.timeScale = PauseMenu.GameIsPause ? 0 : 1;
    }

    private bool isShake = false;


    public void PlayMoneySource()
    {
        audioSource.PlayOneShot(CollectMoneySource, SourceVolume);
    }

    public void PlayToolSource()
    {
        audioSource.PlayOneShot(CollectToolSource, SourceVolume);
    }

    public void PlayHeroLaunchSource()
    {
        // Character sounds use CharaterSourceVolume (0.5 by default) as the PlayOneShot volume
        // scale, while the pickup, hit and respawn clips use SourceVolume (5).
        audioSource.PlayOneShot(HeroLaunchSource, CharaterSourceVolume);
    }

    public void PlayEnemyLaunchSource()
    {
        audioSource.PlayOneShot(EnemyLaunchSource, CharaterSourceVolume);
    }

    public void PlayHitSource()
    {
        audioSource.PlayOneShot(HitSource, SourceVolume);
    }

    public void PlayRespwanSource()
    {
        audioSource.PlayOneShot(RespawnSource, SourceVolume);
    }

    public void SaveSetting()
    {
        // PlayerPrefs has no bool type, so each flag is stored as 1 or 0 under the keys that
        // LoadSetting reads back.
        PlayerPrefs.SetInt("Coins", Money);
        PlayerPrefs.SetInt("Health",HeroHealth);
        if (IsRing)
        {
            PlayerPrefs.SetInt("IsRing", 1);
        }
        else
        {
            PlayerPrefs.SetInt("IsRing", 0);
        }
        if (IsShield)
        {
            PlayerPrefs.SetInt("IsShield", 1);
        }
        else
        {
            PlayerPrefs.SetInt("IsShield", 0);
        }
        if (IsSeparation)
        {
            PlayerPrefs.SetInt("IsSeparation", 1);
        }
        else
        {
            PlayerPrefs.SetInt("IsSeparation", 0);
        }
        if (IsLaser)
        {
            PlayerPrefs.SetInt("IsLaser", 1);
        }
        else
        {
            PlayerPrefs.SetInt("IsLaser", 0);
        }

    }

    public void LoadSetting()
    {
        // Missing keys read as 0, so loading without an earlier SaveSetting sets money and health
        // to 0.
        Money = PlayerPrefs.GetInt("Coins");
        HeroHealth = PlayerPrefs.GetInt("Health");
        // These branches only ever set a flag to true, so a tool that is already true in the
        // inspector stays owned whatever was saved.
        if (PlayerPrefs.GetInt("IsRing") == 1)
        {
            IsRing = true;
        }
        if (PlayerPrefs.GetInt("IsShield") == 1)
        {
            IsShield = true;
        }
        if (PlayerPrefs.GetInt("IsSeparation") == 1)
        {
            IsSeparation = true;
        }
        if (PlayerPrefs.GetInt("IsLaser") == 1)
        {
            IsLaser = true;
        }
    }
}
