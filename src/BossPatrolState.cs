/*
 * Boss patrol state: walks at moveSpeed toward a random point near InitialSite and goes Idle on
 * arrival. It picks a new point after hitting a wall and switches to Chase whenever HeroTarget is
 * set.
 */
using UnityEngine;

public class BossPatrolState : IState
{
    private BossFSM manager;
    private Vector3 target;
    private float timer;
    private float TurnTime=2;
    public BossPatrolState(BossFSM manager)
    {
        this.manager=manager;
    }
    public void OnEnter()
    {
        // Integer Range gives offsets of 1 to PatrolSize-1 on both axes, so targets lie up and to
        // the right of InitialSite; with PatrolSize 10 they run from (1,1) to (9,9).
        target=new Vector3(manager.InitialSite.x+Random.Range(1,manager.PatrolSize),manager.InitialSite.y+Random.Range(1,manager.PatrolSize));
        manager.FlipTo(target);
        if(!manager.IsEvolve)
        {
            manager.animator.Play("BossOneWalk");
        }
        else{
            manager.animator.Play("BossTwoWalk");
        }
        
        
    }

    public void OnUpdate()
    {
        manager.transform.position=Vector3.MoveTowards(manager.transform.position,target,manager.moveSpeed*Time.deltaTime);
        if(Vector3.Distance(manager.transform.position,target)<0.1f)
        {
            manager.TransitionState(BossStateType.Idle);
        }
        // TurnTime keeps a wall that stays touched from re-rolling the target every frame; timer
        // only runs on frames without a re-roll.
        if(Vector3.Distance(manager.transform.position,target)>0.1f&&manager.IsHeatWall&&timer>=TurnTime)//如果boss移动时撞到墙壁
        {
            target=new Vector3(manager.InitialSite.x+Random.Range(1,manager.PatrolSize),manager.InitialSite.y+Random.Range(1,manager.PatrolSize));
            manager.FlipTo(target);
            manager.transform.position=Vector3.MoveTowards(manager.transform.position,target,manager.moveSpeed*Time.deltaTime);
            timer=0;
        }
        else
        {
            timer+=Time.deltaTime;
        }
        if(manager.HeroTarget!=null)//发现玩家进入
        {
            // This check still runs after an Idle transition earlier in the same frame, so a set
            // HeroTarget wins.
            manager.TransitionState(BossStateType.Chase);
        }
    }

    public void OnExit()
    {
        
    }
}
