/*
 * Attack state that fires the wizard's three-bullet spread once on entry. It then holds for
 * WaitTime seconds before returning to Chase.
 */
using UnityEngine;

/// <summary>
/// Attack状态
/// </summary>
public class WizardEnemyAttackState : IState
{
    private WizardEnemyFSM manager;
    private float timer;
    private float WaitTime = 0.3f;

    public WizardEnemyAttackState(WizardEnemyFSM manager)
    {
        this.manager = manager;
    }
    public void OnEnter()
    {
        manager.Attack();
    }

    public void OnUpdate()
    {
        if (timer >= WaitTime)
        {
            manager.TransformState(WizardEnemyStateType.Chase);
        }
        else
        {
            timer += Time.deltaTime;
        }
    }
    public void OnExit()
    {
        // Reset here so each new attack waits the full 0.3 seconds again.
        timer = 0;
    }
}
