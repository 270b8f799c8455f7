/*
 * Keeps the chest enemy in its disguised pose until the hero is inside its trigger and presses E.
 * The press then sends it to the wake-up state.
 */
using UnityEngine;


public class ChestEnemyIdleState : IState
{
    private ChestEnemyFSM manager;
    
    public ChestEnemyIdleState(ChestEnemyFSM manager) 
    { 
        this.manager = manager;
    }
    public void OnEnter()
    {
        manager.animator.Play("ChestEnemyPretend");
    }
    public void OnUpdate()
    {
        if(manager.hasTarget)
        {
            // GetKeyDown is true only on the frame of the press. A press made while the hero is
            // out of range is lost.
            if (Input.GetKeyDown(KeyCode.E))
            {
                manager.TransformState(ChestStateType.WakeUp);    
            }
            
            
        }
    }
    public void OnExit()
    {
        
    }
}
