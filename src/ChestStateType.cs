/// <summary>
/// States of the chest enemy (ChestEnemyFSM).
/// </summary>
public enum ChestStateType
{
    Idle, WakeUp, Attack, erect
}
