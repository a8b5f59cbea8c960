/*
 * Data record tying a product ID to an array of five extra payout amounts, all zero until set.
 */
using UnityEngine;
#pragma warning disable 618
public class IncrementalPayout
{
	public string			productId;
	public int[]			extraPayout = new int[5];
}
