/// <summary>
/// Enemy kinds that mapCreat spawns, in the order of its EnemiesList.
/// </summary>
public enum EnemyType
{
    GreenEnemy, ChestEnemy, WizardEnemy, Boss
}
