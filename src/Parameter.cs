/*
 * Holds the green enemy's tuning values and shared runtime state. GreenEnemyFSM creates one
 * instance in Awake, every state caches it, and the FSM's collision and trigger callbacks write
 * HeroTarget and IsHeatWall.
 */
using UnityEngine;

[System.Serializable]
public class Parameter
{
    public int health=5;
    public float moveSpeed = 4f;
    public float chaseSpeed = 6f;
    public float idleTime = 1f;
    public int PatrolSize=5;
    public Vector3 InitialSite;
    public Vector2 LookDirection;
    public Transform HeroTarget;
    public bool IsHeatWall;
}
