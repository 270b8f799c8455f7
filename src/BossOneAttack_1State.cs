/*
 * First-phase volley: fires one homing bullet per frame from 3 units above the boss toward the
 * hero Transform captured at entry. After OneAttack_1BulletCut shots it returns to Chase.
 */
using UnityEngine;

public class BossOneAttack_1State : IState
{
    private BossFSM manager;
    private float timer;
    private Transform Hero;
    private float InitR=Random.Range(0,91);

    public BossOneAttack_1State(BossFSM manager)
    {
        this.manager=manager;
    }
    public void OnEnter()
    {
        Hero=manager.HeroTarget;
    }

    public void OnUpdate()
    {
        if(timer>=manager.OneAttack_1BulletCut)
        {
            manager.TransitionState(BossStateType.Chase);
        }
        else
        {
            manager.EmbodimentBullet(manager.transform.position+Vector3.up*3,Quaternion.identity,Hero.position);
            timer++;
        }
    }

    public void OnExit()
    {
        timer=0;
    }
}
