/// <summary>
/// States of the wizard enemy (WizardEnemyFSM).
/// </summary>
public enum WizardEnemyStateType
{
    Idle, Patrol, Chase, Attack, Skill
}
