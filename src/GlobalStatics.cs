/*
 * Holds shared float constants 1, 2 and 10 as static readonly fields.
 */
using UnityEngine;


public class GlobalStatics
{
	#region Variables Declaration
	
	public static readonly float one = 1.0f;
	public static readonly float two = 2.0f;
	public static readonly float ten = 10.0f;
	
	#endregion
}
