/*
 * Boss idle state: plays the idle clip for the current phase, waits idleTime seconds, then
 * switches to Patrol.
 */
using UnityEngine;

public class BossIdleState:IState
{
    
    
    private BossFSM manager;
    private float timer;
    public BossIdleState(BossFSM manager)
    {
        this.manager=manager;
    }
    public void OnEnter()
    {
        if(!manager.IsEvolve)
        {
            manager.animator.Play("BossOneIdle");
        }
        else{
            manager.animator.Play("BossTwoIdle");
        }
        
    }

    public void OnUpdate()
    {
        timer+=Time.deltaTime;
        if(timer>=manager.idleTime)
        {
            manager.TransitionState(BossStateType.Patrol);
        }
    }

    public void OnExit()
    {
        // Cleared on exit so each visit waits the full idleTime.
        timer=0;
    }
}
