/// <summary>
/// States of the boss (BossFSM): first-form and second-form attacks and the change between forms.
/// </summary>
public enum BossStateType
{
    Idle, Patrol, Chase, OneAttack_1, OneAttack_2, TwoAttack_1, TwoAttack_2, Transfigure
}
