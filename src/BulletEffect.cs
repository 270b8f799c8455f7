using UnityEngine;

public class BulletEffect : MonoBehaviour
{
    public string whoTrail;
    void Start()
    {
        
    }
    private void OnEnable() {
       // Every effect goes back to its pool 3 seconds after it is enabled.
       Invoke("selfDestruct",3f);
    }
    void Update()
    {
        
    }

    private void selfDestruct()
    {
        // whoTrail must match the pool it came from; other values are never returned.
        if(whoTrail=="EnemyHitVFX")
        {
        PlayerManager.Instance.EnemyHitVFXPool.ReturnObject(gameObject);
        }
        else if(whoTrail=="HeroHitVFX")
        {
           PlayerManager.Instance.HeroHitVFXPool.ReturnObject(gameObject);
        }
        
    }
}
