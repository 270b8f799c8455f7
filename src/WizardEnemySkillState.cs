/*
 * Registered as the Skill state; every hook is empty, so the wizard does nothing while this state
 * is current.
 */
using UnityEngine;

/// <summary>
/// Skill状态
/// </summary>
public class WizardEnemySkillState : IState
{
    private WizardEnemyFSM manager;

    public WizardEnemySkillState(WizardEnemyFSM manager)
    {
        this.manager = manager;
    }
    public void OnEnter()
    {
    }

    public void OnUpdate()
    {
    }
    public void OnExit()
    {
    }
}
