/*
 * Walks the green enemy toward random points near InitialSite. On arrival it goes idle, and when
 * stuck on a wall for TurnTime seconds it picks a new point. Whenever HeroTarget is set it
 * switches to chase. Targets are chosen on entry and on each wall retarget.
 */
using UnityEngine;

public class PatrolState : IState
{
    private GreenEnemyFSM manager;
    private Parameter parameter;
    private float timer;
    private float TurnTime=2;
    private Vector3 target;
    public PatrolState(GreenEnemyFSM manager)
    {
        this.manager = manager;
        parameter = manager.parameter;
    }
    public void OnEnter()
    {
        // Each axis gets a whole-number offset from 1 to PatrolSize-1, because the int
        // Random.Range excludes its upper bound. With PatrolSize 5 that is 1 to 4, so targets
        // always lie up and to the right of InitialSite.
        target = new Vector3(parameter.InitialSite.x + Random.Range(1, parameter.PatrolSize), parameter.InitialSite.y + Random.Range(1, parameter.PatrolSize));
        manager.FlipTo(target);
        manager.animator.Play("Walk");

    }
    public void OnUpdate()
    {
        manager.transform.position = Vector3.MoveTowards(manager.transform.position, target, parameter.moveSpeed * Time.deltaTime);
        if (Vector3.Distance(manager.transform.position,target) < 0.1f)
        {
            manager.TransitionState(StateType.Idle);
        }
        // Retargeting needs wall contact plus at least TurnTime (2 s) since the last retarget.
        // Otherwise the timer keeps counting.
        if (Vector3.Distance(manager.transform.position, target)>0.1f&&parameter.IsHeatWall==true&&timer>=TurnTime)
        {
            target = new Vector3(parameter.InitialSite.x + Random.Range(1, parameter.PatrolSize), parameter.InitialSite.y + Random.Range(1, parameter.PatrolSize));
            manager.FlipTo(target);
            manager.transform.position = Vector3.MoveTowards(manager.transform.position, target, parameter.moveSpeed * Time.deltaTime);
            timer = 0;
        }
        else
        {
            timer += Time.deltaTime;
        }
        // The hero check runs last, so it can replace an Idle transition made earlier in the same
        // tick.
        if (parameter.HeroTarget!=null)
        {
            manager.TransitionState(StateType.Chase);
        }
    }
    public void OnExit()
    {
        
    }
}
