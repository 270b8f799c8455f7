/*
 * Second-phase dash: aims at the hero on entry and pushes the boss along that fixed direction
 * every frame. Each frame that touches a wall counts once and re-enters the state to re-aim, and
 * on the third count it returns to Chase.
 */
using UnityEngine;

public class BossTwoAttack_2State : IState
{
    private BossFSM manager;
    /// <summary>
    /// Kept through the re-entries, since OnExit does not clear it.
    /// </summary>
    private float timer;
    private Vector3 DashDirection;
    public BossTwoAttack_2State(BossFSM manager)
    {
        this.manager=manager;
    }
    public void OnEnter()
    {
        manager.DashEffect.SetActive(true);
        manager.FlipTo(manager.HeroTarget.position);
        manager.animator.Play("BossTwoAttack_2");
        DashDirection=manager.HeroTarget.position-manager.transform.position;
    }

    public void OnUpdate()
    {
        manager.rigidbody2d.AddForce(DashDirection.normalized*manager.TwoAttack_2DashForce);
        if (manager.IsHeatWall)
        {
            timer++;
            manager.TransitionState(BossStateType.TwoAttack_2);
        }
        if(timer>=3)
        {
            timer=0;
            manager.TransitionState(BossStateType.Chase);
        }
    }

    public void OnExit()
    {
        manager.DashEffect.SetActive(false);
    }
}
