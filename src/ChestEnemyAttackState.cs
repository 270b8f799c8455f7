/*
 * Fires one volley from the chest enemy. Each shot rotates one step further, forming a fan, and
 * after bulletcut shots the state returns to the erect state. OnExit picks a new random start
 * angle and clears the shot timer.
 */
using UnityEngine;

public class ChestEnemyAttackState : IState
{
    private ChestEnemyFSM manager;
    private float timer;
    private int bulletsLeft;
    /// <summary>
    /// The start angle is a whole number of degrees from 0 to 90, because the int overload of
    /// Random.Range excludes its upper bound.
    /// </summary>
    private float initR=Random.Range(0,91);
    public ChestEnemyAttackState(ChestEnemyFSM manager)
    {
        this.manager = manager;
    }
    public void OnEnter()
    {
        bulletsLeft = manager.bulletcut;
        
        manager.animator.Play("ChestEnemyAttack");

    }
    public void OnUpdate()
    {
        // The unit x axis is rotated initR degrees about z. At 90 degrees it gives (0,1), straight
        // up.
        Vector2 dir = Quaternion.AngleAxis(initR, new Vector3(0, 0, 1)) * new Vector3(1, 0, 0);
        if (timer>=manager.CDtime)
        {

            manager.Attack(dir);
            // Shots fan out by R_offset degrees. A start of 30 with an offset of 10 gives shots at
            // 30, 40, 50 and so on.
            initR += manager.R_offset;
            bulletsLeft--;
            timer = 0;
        }
        else 
        {
            timer += Time.deltaTime;

        }
        if (bulletsLeft == 0)
        {
            manager.TransformState(ChestStateType.erect);
        }
    }
    public void OnExit()
    {
        timer = 0;
        initR = Random.Range(0, 91);

    }
}
