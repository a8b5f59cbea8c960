/// <summary>
/// Same order as eBodyPartType, whose slots the challenge opponent's parts fill.
/// </summary>
public enum TransformParts
{
	HEAD,
	TORSO,
	RA,
	LA,
	RL,
	LL,
	COUNT
}
