/*
 * Patrol state that walks the wizard at moveSpeed to a random point offset from InitialSite and
 * goes Idle on arrival. It picks a new point when stuck against a wall and switches to Chase as
 * soon as a hero target exists.
 */
using UnityEngine;

/// <summary>
/// Patrol状态
/// </summary>
public class WizardEnemyPatrolState : IState
{
    private WizardEnemyFSM manager;
    private Vector3 target;
    private float timer = 0;
    private float TurnTime = 2f;

    public WizardEnemyPatrolState(WizardEnemyFSM manager)
    {
        this.manager = manager;
    }
    public void OnEnter()
    {
        // Int Random.Range excludes the upper bound, so each offset runs from 1 to PatrolSize-1,
        // for example 1 to 4 for PatrolSize 5. This places targets up and to the right of
        // InitialSite.
        target = new Vector3(manager.InitialSite.x + Random.Range(1, manager.PatrolSize),
            manager.InitialSite.y + Random.Range(1, manager.PatrolSize));
        manager.FlipTo(target);
        manager.animator.Play("Walk");
    }

    public void OnUpdate()
    {
        manager.transform.position = Vector3.MoveTowards(manager.transform.position, target,
            manager.moveSpeed * Time.deltaTime);

        if (Vector3.Distance(manager.transform.position, target) < 0.1f)
        {
            manager.TransformState(WizardEnemyStateType.Idle);
        }
        // Wall retargets are limited to one per TurnTime of 2 seconds. The timer keeps counting
        // across visits because OnExit leaves it alone.
        if (Vector3.Distance(manager.transform.position, target) > 0.1f && manager.IsHeatWall && timer >= TurnTime)
        {
            target = new Vector3(manager.InitialSite.x + Random.Range(1, manager.PatrolSize),
        manager.InitialSite.y + Random.Range(1, manager.PatrolSize));
            manager.FlipTo(target);
            manager.transform.position = Vector3.MoveTowards(manager.transform.position, target,
            manager.moveSpeed * Time.deltaTime);
            timer = 0;
        }
        else
        {
            timer += Time.deltaTime;
        }


        // Checked last, so a hero target overrides an Idle switch made earlier in the same frame.
        if (manager.HeroTarget != null)
        {
            manager.TransformState(WizardEnemyStateType.Chase);
        }
    }
    public void OnExit()
    {
    }
}
