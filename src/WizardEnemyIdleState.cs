/*
 * Idle state that plays the Idle animation and hands over to Patrol after idleTime seconds. OnExit
 * clears the timer so each visit waits the full time.
 */
using UnityEngine;

/// <summary>
/// Idle状态
/// </summary>
public class WizardEnemyIdleState : IState
{
    private WizardEnemyFSM manager;
    private float timer;

    public WizardEnemyIdleState(WizardEnemyFSM manager)
    {
        this.manager = manager;
    }
    public void OnEnter()
    {
        manager.animator.Play("Idle");

    }

    public void OnUpdate()
    {
        timer += Time.deltaTime;

        if (timer >= manager.idleTime)
        {
            manager.TransformState(WizardEnemyStateType.Patrol);
        }
    }
    public void OnExit()
    {
        timer = 0;
    }
}
