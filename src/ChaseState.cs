/*
 * Chases the hero: each physics tick it turns the enemy toward HeroTarget and steps toward it at
 * chaseSpeed. It switches to attack only when the enemy is close enough and the cooldown has
 * elapsed. OnExit does nothing, so the cooldown is cleared only when an attack starts.
 */
using UnityEngine;

public class ChaseState : IState
{
    private GreenEnemyFSM manager;
    private Parameter parameter;
    private float timer;
    private float CDTime=3;
    public ChaseState(GreenEnemyFSM manager)
    {
        this.manager = manager;
        parameter = manager.parameter;

    }
    public void OnEnter()
    {
        manager.FlipTo(parameter.HeroTarget.position);
        manager.animator.Play("Walk");
    }
    public void OnUpdate()
    {
        manager.FlipTo(parameter.HeroTarget.position);
        manager.transform.position=Vector3.MoveTowards(manager.transform.position,parameter.HeroTarget.position,parameter.chaseSpeed*Time.deltaTime);
        // Both conditions must hold. For example, at distance 4 with the timer at 2.5 the enemy
        // keeps chasing until the timer passes 3. The timer goes on counting while out of range.
        if(Vector3.Distance(manager.transform.position,parameter.HeroTarget.position)<6&&timer>=CDTime)
        {
            manager.TransitionState(StateType.Attack);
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
