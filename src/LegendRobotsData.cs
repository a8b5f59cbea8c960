/*
 * Holds one legend robot's name and default texture type as filled in by LegendRobots; ToString
 * reports only the name.
 */
using UnityEngine;

public class LegendRobotsData
{
	private string m_sRobotName;
	private eTextureType m_eTextureType; 

	public LegendRobotsData ()
	{
	}

	public string RobotName {
		get {
			return m_sRobotName;
		}
		set {
			m_sRobotName = value;
		}
	}

	public eTextureType TextureType {
		get {
			return m_eTextureType;
		}
		set {
			m_eTextureType = value;
		}
	}

	public override string ToString ()
	{
		string finalStr = string.Format ("Robot Name : {0}",
			                  m_sRobotName);
		return finalStr;
	}
}
