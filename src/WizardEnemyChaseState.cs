/*
 * Chase state that turns the wizard toward the hero and moves it at chaseSpeed every frame. It
 * switches to Attack once closer than 6 units and at least AttackGap seconds have passed.
 */
using UnityEngine;

/// <summary>
/// Chase状态
/// </summary>
public class WizardEnemyChaseState : IState
{
    private WizardEnemyFSM manager;
    private float timer;

    public WizardEnemyChaseState(WizardEnemyFSM manager)
    {
        this.manager = manager;
    }
    public void OnEnter()
    {
        manager.FlipTo(manager.HeroTarget.position);
        manager.animator.Play("Walk");
    }

    public void OnUpdate()
    {
        manager.FlipTo(manager.HeroTarget.position);
        manager.transform.position = Vector3.MoveTowards(manager.transform.position, manager.HeroTarget.position,
            manager.chaseSpeed * Time.deltaTime);
        if (Vector3.Distance(manager.transform.position, manager.HeroTarget.position) < 6f && timer >= manager.AttackGap)
        {
            manager.TransformState(WizardEnemyStateType.Attack);
            // Reset after the switch and kept through Attack, so the next attack needs another
            // AttackGap seconds of chasing.
            timer = 0;
        }
        else
        {
            timer += Time.deltaTime;

        }
    }
    public void OnExit()
    {
    }
}
