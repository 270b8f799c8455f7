/// <summary>
/// States of the green enemy (GreenEnemyFSM).
/// </summary>
public enum StateType
{
    Idle, Patrol, Chase, Attack
}
