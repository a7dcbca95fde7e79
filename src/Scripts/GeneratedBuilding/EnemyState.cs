/// <summary>
/// The states an enemy can be in, numbered from Idle as 0 to Die as 6.
/// </summary>
public enum EnemyState
{
	Idle,
	Spawned,
	Move,
	Jump,
	Fall,
	In,
	Die
}
