/*
 * Runs the green enemy's attack: it fires one attack on entry, then after WaitTime seconds of
 * physics ticks it hands control back to chase. OnExit zeroes the timer, so each visit waits the
 * full second.
 */
using UnityEngine;

public class AttackState : IState
{
    private GreenEnemyFSM manager;
    private Parameter parameter;
    private float timer;
    private float WaitTime=1;
    public AttackState(GreenEnemyFSM manager)
    {
        this.manager = manager;
        parameter = manager.parameter;
    }
    public void OnEnter()
    {
        manager.attack();
    }
    public void OnUpdate()
    {
        // The check runs before the increment, so the switch happens on the tick after timer
        // reaches WaitTime.
        if(timer >= WaitTime)
        {
            manager.TransitionState(StateType.Chase);
            return;
        }
        timer += Time.deltaTime;
    }
    public void OnExit()
    {
        timer = 0;
    }
}
