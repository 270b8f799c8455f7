/*
 * Phase-change state: plays the BossTurn clip for WaitTime seconds, then hands over to Chase.
 */
using UnityEngine;

public class BossTransfigurationState:IState
{

    private BossFSM manager;
    /// <summary>
    /// Never reset; HealthChange enters this state only once, guarded by IsEvolve.
    /// </summary>
    private float timer;
    private float WaitTime=1.5f;
    public BossTransfigurationState(BossFSM manager)
    {
        this.manager=manager;
    }
    public void OnEnter()
    {
        manager.animator.Play("BossTurn");
    }

    public void OnUpdate()
    {
        if(timer>=WaitTime)
        {
            manager.TransitionState(BossStateType.Chase);
        }
        else
        {
            timer+=Time.deltaTime;
        }
    }

    public void OnExit()
    {
        
    }
}
