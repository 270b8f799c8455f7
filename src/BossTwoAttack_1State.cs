/*
 * Second-phase ghost attack: plays the attack clip for WaitTime seconds. On its first
 * TwoAttack_1GhostCut frames it spawns one ghost per frame, 12 to 16 units to one side of the
 * boss, flying horizontally across it.
 */
using UnityEngine;

public class BossTwoAttack_1State:IState
{
    private BossFSM manager;
    private float timer;
    private float Wait;
    private int HScope;
    private float WaitTime=1.5f;
    public BossTwoAttack_1State(BossFSM manager)
    {
        this.manager=manager;
    }
    public void OnEnter()
    {
        manager.animator.Play("BossTwoAttack_1");
        HScope=Random.Range(12,17);
    }

    public void OnUpdate()
    {
        if(Wait>=WaitTime)
        {
            manager.TransitionState(BossStateType.Chase);
        }
        else
        {
            Wait+=Time.deltaTime;
        }
        if(timer<manager.TwoAttack_1GhostCut)
        {
            // ForwardSite lies 1000 units along x from the spawn point, so the launch direction
            // normalizes to almost pure horizontal; facing left, ghosts appear on the right and
            // fly left.
            int ForwardDir=1000;
            if(manager.LookDirection.x>0)
            {
                ForwardDir=-1000;
                // When the boss faces right, every ghost spawns on its left.
                HScope=-Mathf.Abs(HScope);
            }
            Vector3 SpawnSite=new Vector3(manager.transform.position.x+HScope, manager.transform.position.y+Random.Range(-13,13));
            Vector3 ForwardSite=new Vector3(SpawnSite.x-ForwardDir,SpawnSite.y);
            manager.EmbodimentGhost(SpawnSite,Quaternion.identity,ForwardSite);
            timer++;
        }
    }

    public void OnExit()
    {
        timer=0;
        Wait=0;
    }
}
