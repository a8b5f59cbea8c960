/// <summary>
/// Which rewards the tag reward popup lists.
/// </summary>
public enum eTPU_Type
{
	ONLY_DEPOT = 0,
	ONLY_INVENTORY
}
