/// <summary>
/// Two kinds of enemy, with Warrior as 0 and Mage as 1.
/// </summary>
public enum EnemyClass
{
	Warrior,
	Mage
}
