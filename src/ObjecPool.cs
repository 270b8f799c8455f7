/*
 * Keeps a list of inactive copies of one prefab under this transform so that callers can reuse
 * them instead of instantiating new ones. Start fills the list with StartAmount copies.
 * SpawnObject takes the front entry, or makes a new copy when the list is empty, then activates it
 * and places it. ReturnObject, and ReturnObjectForTime after a delay, put an object back in the
 * list, deactivated and reparented under this transform.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObjecPool : MonoBehaviour
{
    public List<GameObject> pool = new List<GameObject>();
    public GameObject ObjectToPool;
    public int StartAmount = 100;
    // Start is called before the first frame update
    void Start()
    {
        for (int i = 0; i < StartAmount; i++)
        {
            pool.Add(Instantiate(ObjectToPool));
            pool[i].SetActive(false);
            pool[i].transform.parent = transform;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public GameObject SpawnObject(Vector3 position, Quaternion rotation)
    {
        GameObject ObjectToSpawn;
        // Taking from index 0 while returns append to the end makes the list work as a first-in,
        // first-out queue.
        if (pool.Count > 0)
        {
            ObjectToSpawn = pool[0];
            pool.RemoveAt(0);
        }
        else
        {
            ObjectToSpawn = Instantiate(ObjectToPool);
            ObjectToSpawn.transform.parent = transform;
        }

        ObjectToSpawn.SetActive(true);
        ObjectToSpawn.transform.position = position;
        ObjectToSpawn.transform.rotation = rotation;

        return ObjectToSpawn;
    }

    public void ReturnObject(GameObject ObjectToReturn)
    {
        pool.Add(ObjectToReturn);
        ObjectToReturn.SetActive(false);
        ObjectToReturn.transform.parent = transform;
    }

    public void ReturnObjectForTime(GameObject ObjectToReturn, float waitTime)
    {
        StartCoroutine(Regenerate(ObjectToReturn, waitTime));
    }

    IEnumerator Regenerate(GameObject ObjectToReturn, float wait)
    {
        // WaitForSeconds runs on scaled time, so the return does not happen while Time.timeScale
        // is 0.
        yield return new WaitForSeconds(wait);
        pool.Add(ObjectToReturn);
        ObjectToReturn.SetActive(false);
        ObjectToReturn.transform.parent = transform;
    }

    
}
