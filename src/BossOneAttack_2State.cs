/*
 * First-phase missile barrage: each frame spawns one missile at a random point within
 * OneAttack_2MissileScope of the boss on each axis. After OneAttack_2MissileCut missiles it
 * returns to Chase.
 */
using UnityEngine;

public class BossOneAttack_2State : IState
{
    private BossFSM manager;
    /// <summary>
    /// Counts missiles, not time; reset on exit.
    /// </summary>
    private float timer;

    public BossOneAttack_2State(BossFSM manager)
    {
        this.manager=manager;
    }
    public void OnEnter()
    {
        
    }

    public void OnUpdate()
    {
        if(timer>=manager.OneAttack_2MissileCut)
        {
            manager.TransitionState(BossStateType.Chase);
        }
        else{
            Vector3 SpawnSite=new Vector3(manager.transform.position.x+Random.Range(-manager.OneAttack_2MissileScope,manager.OneAttack_2MissileScope),
            manager.transform.position.y+Random.Range(-manager.OneAttack_2MissileScope,manager.OneAttack_2MissileScope));
            manager.EmbodimentMissile(SpawnSite,Quaternion.identity);
            timer++;
        }
    }

    public void OnExit()
    {
        timer=0;
    }
}
