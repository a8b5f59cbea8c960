/*
 * Abstract base that stores a robot's name and APS fields and starts its damage level at Level_0;
 * subclasses supply MyAPS and MyTier.
 */
using UnityEngine;

public abstract class BaseRobotInfo
{
	protected string m_strRobotName;
	protected int m_eRobotTier;
	protected APS m_objBaseAPS;
	protected APS m_objAPS;
	protected eDamageLevel m_eDamageLevelStatus;

	public string RobotName		{ get { return m_strRobotName; } }
	public abstract APS MyAPS	{ get; }
	public abstract int MyTier	{ get; }

	public virtual eDamageLevel RobotDamageLevel { get { return m_eDamageLevelStatus; } }

	protected BaseRobotInfo(string strRobotName)
	{
		m_strRobotName = strRobotName;
		m_eDamageLevelStatus=eDamageLevel.Level_0;
	}
	public BaseRobotInfo(){}
}
