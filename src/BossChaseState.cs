/*
 * Chase state of the boss. Each frame it faces and walks toward HeroTarget at chaseSpeed. When the
 * hero is within 10 units and the cooldown is met, it picks a random attack state: before evolving
 * only the two first-phase attacks, afterwards all four.
 */
using UnityEngine;

public class BossChaseState:IState
{
    private BossFSM manager;
    /// <summary>
    /// Attack cooldown in seconds; OnExit does not clear it, so time built up during earlier visits
    /// still counts.
    /// </summary>
    private float timer;
    public BossChaseState(BossFSM manager)
    {
        this.manager=manager;
    }
    public void OnEnter()
    {
        manager.FlipTo(manager.HeroTarget.position);
        if(!manager.IsEvolve)
        {
           manager.animator.Play("BossOneWalk");
        }
        else
        {
            manager.animator.Play("BossTwoWalk");
        }
        
    }

    public void OnUpdate()
    {
        manager.FlipTo(manager.HeroTarget.position);//场上周朝向
        manager.transform.position=Vector3.MoveTowards(manager.transform.position,manager.HeroTarget.position,manager.chaseSpeed*Time.deltaTime);
        //如果玩家在Boss攻击范围内且攻击cd转好则攻击
        if(Vector3.Distance(manager.transform.position,manager.HeroTarget.position)<10f&&timer>=manager.AttackGap)
        {
            // Integer Range excludes the upper bound, so this gives 0 or 1, and 0 to 3 when
            // evolved.
            int AttackIndex=Random.Range(0,2);
            if(manager.IsEvolve)
            {
                AttackIndex=Random.Range(0,4);
            }
            if(AttackIndex==0)
            {
                manager.TransitionState(BossStateType.OneAttack_1);
                timer=0;
            }
            else if(AttackIndex==1)
            {
                manager.TransitionState(BossStateType.OneAttack_2);
                timer=0;
            }
            else if(AttackIndex==2)
            {
                manager.TransitionState(BossStateType.TwoAttack_1);
                timer=0;
            }
            else if(AttackIndex==3)
            {
                manager.TransitionState(BossStateType.TwoAttack_2);
                timer=0;
            }

        }
        
        else
        {
            // Only grows on frames with no attack, and each chosen attack sets it back to 0.
            timer+=Time.deltaTime;
        }
    }

    public void OnExit()
    {
        
    }
}
