/*
 * Plays the chest enemy's wake-up animation for delay seconds and then moves to the erect state.
 * Entering this state marks the enemy as awake for good.
 */
using UnityEngine;

public class ChestEnemyWakeUpState : IState
{
    private ChestEnemyFSM manager;
    private float timer;
    private float delay = 0.5f;
    public ChestEnemyWakeUpState(ChestEnemyFSM manager)
    {
        this.manager = manager;
    }
    public void OnEnter()
    {
        // From this point on, ChestEnemyFSM.Update hides the interact prompt every frame, even
        // though the trigger would show it again.
        manager.isWake= true;
        manager.animator.Play("ChestEnemyWakeUp");
    }
    public void OnUpdate()
    {
        // After 0.5 s of frames the state switches to erect. OnExit zeroes the timer, but the idle
        // state cannot be re-entered, so the wake-up plays once.
        if (timer >= delay)
        {
            manager.TransformState(ChestStateType.erect);
        }
        else
        {
            timer += Time.deltaTime;
        }
        
    }
    public void OnExit()
    {
        timer = 0;
        
    }
}
