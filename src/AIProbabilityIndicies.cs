/// <summary>
/// Columns of the AI probability tables, TotalIndicies being their count.
/// </summary>
public enum AIProbabilityIndicies
{
	Idle,
	MoveTowards,
	MoveAway,
	Attack,
	Block,
	Evading,
	Taunt,
	TotalIndicies
}
