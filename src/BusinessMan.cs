/*
 * Sleeping merchant NPC driven by the E key. When the hero is in range, E wakes him, the next E
 * shows the first dialogue, and the next swaps to the second dialogue and spawns his three wares
 * once. He goes back to sleep four seconds after the second dialogue, or two seconds after the
 * hero walks away. D1 and D2 track dialogue progress and are cleared only when he wakes again.
 */
using System.Collections.Generic;
using UnityEngine;

public class BusinessMan : MonoBehaviour
{
    private Animator animator;
    public GameObject Interact;
    public GameObject Dialogue_1;
    public GameObject Dialogue_2;
    private bool isWakeUp;
    private bool inArea;
    private bool D1;
    private bool D2;
    private float timer;
    private float TalkTime=4;
    private List<int> goodsList=new List<int>();
    private bool hasGoods;
    void Start()
    {
        
    }

    private void Awake() {
        animator=GetComponent<Animator>();
        Interact.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // Only waking needs inArea; the later branches are checked only while awake, and the
        // else-if chain advances at most one step per press.
        if(Input.GetKeyDown(KeyCode.E)&&inArea==true&&isWakeUp==false)
        {
            getUp();
        }
        else if(isWakeUp==true&&Input.GetKeyDown(KeyCode.E)&&(!D1))
        {
            animator.Play("OldManTalk");
            // The talk clip switches to the talk-gap clip 1.5 seconds later.
            Invoke("ShowGap",1.5f);
            Invoke("ShowDialogue_1",0f);
        }
        else if(isWakeUp==true&&Input.GetKeyDown(KeyCode.E)&&D1==true&&(!D2))
        {
            Dialogue_1.SetActive(false);
            Interact.SetActive(false);
            Invoke("ShowDialogue_2",0f);
            animator.Play("OldManTalk");
            
        }
        // timer starts counting once D2 is set and is reset only by getUp.
        if(D2&&timer>=TalkTime)
        {
            getDown();
        }
        else if(D2&&timer<TalkTime)
        {
            timer+=Time.deltaTime;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision) {
        if(collision.tag=="Hero")
        {
            if(!isWakeUp)
            {
                Interact.SetActive(true);
                inArea=true;
            }
        }
    }
    private void OnTriggerExit2D(Collider2D collision) {
        if(collision.tag=="Hero")
        {
            Interact.SetActive(false);
            inArea=false;
            if(isWakeUp)
            {
                Invoke("getDown",2f);
            }
            }
    }

    private void getDown()
    {
        Dialogue_1.SetActive(false);
        Dialogue_2.SetActive(false);
        animator.Play("OldManGoSleep");
        isWakeUp=false;
    }
    private void getUp()
    {
        animator.Play("OldManWakeup");
        isWakeUp=true;
        D1=false;
        D2=false;
        timer=0;
    }

    private void ShowDialogue_1()
    {
        Dialogue_1.SetActive(true);
        D1=true;
    }

    private void ShowDialogue_2()
    {
        Dialogue_2.SetActive(true);
        D2=true;
        Invoke("getGoods",0.1f);
        
    }

    private void ShowGap()
    {
        animator.Play("OldManTalkGap");
    }

    /// <summary>
    /// Picks a kind from 0 to 3 not yet in goodsList, retrying until one is free, and spawns it
    /// from that kind's pool 1 unit above site, marked for sale. goodsList is never cleared, so
    /// each kind is offered at most once per merchant.
    /// </summary>
    public void CreatGoods(Vector3 site)
    {
        int cut;
        do
        {
            cut=Random.Range(0,4);
        }while(goodsList.Contains(cut));
        switch(cut)
        {
            case 0:
            GameObject r=PlayerManager.Instance.RingPool.SpawnObject(site+Vector3.up*1f,Quaternion.identity);
            ToolRing ring=r.GetComponent<ToolRing>();
            ring.IsOnSale=true;
            goodsList.Add(cut);
            break;
            case 1:
            GameObject s=PlayerManager.Instance.ShieldPool.SpawnObject(site+Vector3.up*1f,Quaternion.identity);
            ToolShield shield=s.GetComponent<ToolShield>();
            shield.IsOnSale=true;
            goodsList.Add(cut);
            break;
            case 2:
            GameObject l=PlayerManager.Instance.LaserPool.SpawnObject(site+Vector3.up*1f,Quaternion.identity);
            ToolLaser laser=l.GetComponent<ToolLaser>();
            laser.IsOnSale=true;
            goodsList.Add(cut);
            break;
            case 3:
            GameObject se=PlayerManager.Instance.SeparationPool.SpawnObject(site+Vector3.up*1f,Quaternion.identity);
            ToolSeparation separation=se.GetComponent<ToolSeparation>();
            separation.IsOnSale=true;
            goodsList.Add(cut);
            break;
        }
        
    }
    private void getGoods()
    {
        // hasGoods stops later dialogue rounds from spawning more. The three spots are centred, 5
        // left and 5 right, ending 2 units below him once CreatGoods adds 1 up, and they take
        // three of the four kinds.
        if(!hasGoods)
        {
        CreatGoods(new Vector3(transform.position.x,transform.position.y-3));
        CreatGoods(new Vector3(transform.position.x+5,transform.position.y-3));
        CreatGoods(new Vector3(transform.position.x-5,transform.position.y-3));
        hasGoods=true;
        }
    }
}
