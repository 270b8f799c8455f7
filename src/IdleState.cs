/*
 * Makes the green enemy wait idle for idleTime seconds and then start patrolling. The timer is
 * zeroed on exit, so each idle visit lasts the full time.
 */
using UnityEngine;

public class IdleState : IState
{
    private GreenEnemyFSM manager;
    private Parameter parameter;
    float timer;
    public IdleState(GreenEnemyFSM manager)
    {
        this.manager = manager;
        parameter = manager.parameter;
    }
    public void OnEnter()
    {
        manager.animator.Play("Idle");
    }
    public void OnUpdate()
    {
        timer += Time.deltaTime;
        // With the default idleTime of 1, the switch to patrol comes after about one second of
        // fixed steps.
        if (timer >= parameter.idleTime)
        {
            manager.TransitionState(StateType.Patrol);
        }
    }
    public void OnExit()
    {
        timer = 0;
    }
}
