using System.Collections;
using UnityEngine;

public class BulletEffect : MonoBehaviour
{
    public string whoTrail;
    void Start()
    {
        
    }
    private void OnEnable() {
       // Every effect goes back to its pool 3 seconds after it is enabled; deactivation stops the wait.
       StartCoroutine(selfDestruct());
    }
    void Update()
    {
        
    }

    private IEnumerator selfDestruct()
    {
        yield return new WaitForSeconds(3f);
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
