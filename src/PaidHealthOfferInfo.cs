/// <summary>
/// Plain data holder for an HP range, a cost and four integer discount slots.
/// </summary>
public class PaidHealthOfferInfo 
{
	public int 	m_iHPRange;
	public int 	m_iCost;
	public int[]m_arrDisc  = new int[4];
}
