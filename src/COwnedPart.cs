/*
 * Records one owned part: its id, its robot, its body part type, its count, and a per-upgrade list
 * that starts empty rather than null.
 */
using UnityEngine;
using System.Collections.Generic;

public class COwnedPart
{
	public string		m_sPartId;
	public string		m_sRobotName;
	public eBodyPartType	m_ePartType;
	public int		m_iCount;
	public List<COwnedPartUpgrade> m_lOwnedPartUpgradesInfo;

	public COwnedPart()
	{
		m_lOwnedPartUpgradesInfo = new List<COwnedPartUpgrade>();
	}

	public override string ToString ()
	{
		string message = string.Format(
			"m_sPartId {0}, m_iCount {1}",
			m_sPartId, m_iCount);

		return message;
	}
}
