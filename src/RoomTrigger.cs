/*
 * Seals a room with barriers while it still has enemies, and opens it again once Enemiescut
 * reaches zero. When the hero stays in the trigger with enemies left, construct spawns three
 * barriers from HinderPool for each side flagged Upstreet, Downstreet, Leftstreet or Rightstreet.
 * When Update sees no enemies left, StopConstruct returns those barriers to the pool, spawns a
 * portal in a boss room and may drop one blood pot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class RoomTrigger : MonoBehaviour
{
    public GameObject hinder;

    /// <summary>
    /// scatter spaces the three barriers of one side along that side, and Distance is how far that
    /// side lies from the room centre.
    /// </summary>
    public float scatter = 2;

    public int Enemiescut;


    List<GameObject> Hind = new List<GameObject>();

    private bool isClose = false;

    public bool Upstreet;

    public bool Downstreet;

    public bool Leftstreet;

    public bool Rightstreet;

    public bool IsBossRoom;

    public int Distance;

    bool hasConstruct = false;

    // Start is called before the first frame update
    void Start()
    {


    }

    // Update is called once per frame
    void Update()
    {
        // isClose makes the reopening run only once. A room that starts with Enemiescut at 0
        // reopens on its first frame without ever sealing.
        if (Enemiescut <= 0 && isClose == false)
        {
            StartCoroutine(StopConstruct());
            isClose = true;
        }

    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        // hasConstruct makes sealing run once; only a room whose enemies remain seals.
        if (Enemiescut > 0 && collision.tag == "Hero" && !hasConstruct)
        {
            hasConstruct = true;
            StartCoroutine(construct());
        }
    }


    IEnumerator construct()
    {
        yield return new WaitForSeconds(0.5f);
        if (Upstreet)
        {
            // Example: a room at (10, 20) with Distance 8 and scatter 2 places the top barriers at
            // (8, 27), (10, 27) and (12, 27); every barrier position is shifted down by 1.
            Hind.Add(PlayerManager.Instance.HinderPool.SpawnObject(new Vector3(transform.position.x - scatter, transform.position.y + Distance - 1f), Quaternion.identity));
            Hind.Add(PlayerManager.Instance.HinderPool.SpawnObject(new Vector3(transform.position.x, transform.position.y + Distance - 1f), Quaternion.identity));
            Hind.Add(PlayerManager.Instance.HinderPool.SpawnObject(new Vector3(transform.position.x + scatter, transform.position.y + Distance - 1f), Quaternion.identity));
        }
        if (Downstreet)
        {
            Hind.Add(PlayerManager.Instance.HinderPool.SpawnObject(new Vector3(transform.position.x - scatter, transform.position.y - Distance - 1f), Quaternion.identity));
            Hind.Add(PlayerManager.Instance.HinderPool.SpawnObject(new Vector3(transform.position.x, transform.position.y - Distance - 1f), Quaternion.identity));
            Hind.Add(PlayerManager.Instance.HinderPool.SpawnObject(new Vector3(transform.position.x + scatter, transform.position.y - Distance - 1f), Quaternion.identity));
        }
        if (Leftstreet)
        {
            // Side barriers run vertically: with the room at (10, 20), Distance 8 and scatter 2,
            // the left ones sit at (2, 17), (2, 21) and (2, 19).
            Hind.Add(PlayerManager.Instance.HinderPool.SpawnObject(new Vector3(transform.position.x - Distance, transform.position.y - scatter - 1f), Quaternion.identity));
            Hind.Add(PlayerManager.Instance.HinderPool.SpawnObject(new Vector3(transform.position.x - Distance, transform.position.y + scatter - 1f), Quaternion.identity));
            Hind.Add(PlayerManager.Instance.HinderPool.SpawnObject(new Vector3(transform.position.x - Distance, transform.position.y - 1f), Quaternion.identity));
        }
        if (Rightstreet)
        {
            Hind.Add(PlayerManager.Instance.HinderPool.SpawnObject(new Vector3(transform.position.x + Distance, transform.position.y - scatter - 1f), Quaternion.identity));
            Hind.Add(PlayerManager.Instance.HinderPool.SpawnObject(new Vector3(transform.position.x + Distance, transform.position.y + scatter - 1f), Quaternion.identity));
            Hind.Add(PlayerManager.Instance.HinderPool.SpawnObject(new Vector3(transform.position.x + Distance, transform.position.y - 1f), Quaternion.identity));
        }
        foreach (GameObject g in Hind)
        {
            // This moves the barriers from the pool's transform to HinderComposite; ReturnObject
            // later parents them back under the pool.
            g.transform.SetParent(PlayerManager.Instance.HinderComposite.transform);
        }
    }

    IEnumerator StopConstruct()
    {
        yield return new WaitForSeconds(0.5f);
        foreach (GameObject g in Hind)
        {
            PlayerManager.Instance.HinderPool.ReturnObject(g);
        }
        if (IsBossRoom)
        {
            PlayerManager.Instance.PortalPool.SpawnObject(transform.position, Quaternion.identity);
        }
        // Integer Random.Range excludes its upper bound, so i is 0 or 1. At most one blood pot
        // drops, placed 3 to 5 units right of and above the centre.
        int i = Random.Range(0, 2);
        {
            for(int j = 0;j < i; j++)
            {
                PlayerManager.Instance.BloodPotsPool.SpawnObject(new Vector3(transform.position.x + Random.Range(3, 6), transform.position.y + Random.Range(3, 6)), Quaternion.identity);
            }

        }
    }
}
