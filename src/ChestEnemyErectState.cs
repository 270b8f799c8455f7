/*
 * Holds the chest enemy upright between volleys. While the hero is in range it counts AttackGap
 * seconds and then starts a new attack; entering this state also clears isAttacking.
 */
using UnityEngine;

public class ChestEnemyErectState : IState
{
    private ChestEnemyFSM manager;
    float timer;
    public ChestEnemyErectState(ChestEnemyFSM manager)
    {
        this.manager = manager;
    }
    public void OnEnter()
    {
        manager.isAttacking = false;
        manager.animator.Play("ChestEnemyIdle");
    }
    public void OnUpdate()
    {
        // Time only accrues while hasTarget is set. When the hero leaves, the timer pauses but
        // keeps its value until the next attack or exit.
        if(manager.hasTarget&&(timer >= manager.AttackGap))
        {
            timer = 0;
            manager.TransformState(ChestStateType.Attack);
        }
        else if(manager.hasTarget && (timer < manager.AttackGap))
        {
            timer += Time.deltaTime;
        }
        
    }
    public void OnExit()
    {
        timer = 0;
    }
}
