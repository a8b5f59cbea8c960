/*
 * Holds tunable AI parameters as one serializable object: distance thresholds, timing values,
 * paired Vector2 values and several float probability tables. The constants at the top fix each
 * table's dimensions, so changing a constant resizes the matching table when an instance is
 * constructed.
 */
using System;
using UnityEngine;

[System.Serializable]
public class NewAISettings {

	public string aiDataFile;

	public const int MAX_MAJOR_PROBABLE_CHOICE = 150;
	public const int MAX_ATTACKING_PROBABLE_CHOICE = 45;
	public const int MAX_LP_ATTACK_PROBABLE_CHOICE = 20;
	public const int MAX_BLOCK_PROBABLE_CHOICE = 15;
	public const int MAX_ATTACK_HIT_PROBABLE_CHOICE = 10;
	public const int MAX_MID_RANGE_PROBABLE_CHOICE = 5;
	public const int MAX_FAR_RANGE_PROBABLE_CHOICE = 5;
	public const int MAX_SMART_LEVEL = 5;
	public const int MAX_MAJOR_CHOICE = 11;

	public const int MAX_ATTACT_MOVES = 10;
	public const int MAX_COUNTER_MOVES = 11;

	public float MinRange = 1.5f;
	public float RangeMid = 2.0f;
	public float RangeFar = 2.5f;

	public float AIUpdateStepSecs = 0.2f;

	public Vector2 ExecutionDelay = new Vector2( 0.02f, 0.05f );

	public Vector2 BlockHoldMinMax = new Vector2( 0.6f, 1.0f );
	public Vector2 IdleHoldMinMax = new Vector2( 0.5f, 3.0f );
	public Vector2 MoveAwayHoldMinMax = new Vector2( 0.5f, 0.7f );
	public Vector2 ShowAggressivenessAfterMinMax = new Vector2( 3.0f, 5.0f );

	public float MoveAwayRangePercent = 300f;

	/// <summary>
	/// Both tables are 150 rows by 11 columns, and every element starts at zero.
	/// </summary>
	public float[,] AggressiveProbabilities = new float[MAX_MAJOR_PROBABLE_CHOICE, MAX_MAJOR_CHOICE];
	public float[,] DefensiveProbabilities = new float[MAX_MAJOR_PROBABLE_CHOICE, MAX_MAJOR_CHOICE];

	public float[,] AttackChoicesLP_HP_HPFar = new float[3, MAX_ATTACT_MOVES];
	/// <summary>
	/// 5 * MAX_COUNTER_MOVES gives 55 rows, each as wide as the major-choice tables (11 columns).
	/// </summary>
	public float[,] AttackChoicesCounterMove = new float[5 * MAX_COUNTER_MOVES, MAX_MAJOR_CHOICE];
	public float[,] LPComboAttackChoices = new float[MAX_ATTACT_MOVES, MAX_ATTACT_MOVES];
	public float[,] HPComboAttackChoices = new float[MAX_ATTACT_MOVES, MAX_ATTACT_MOVES];

	/// <summary>
	/// One entry per smart level, indexed 0 to 4.
	/// </summary>
	public float[] RipOffProbabilities = new float[MAX_SMART_LEVEL];

	// SP Probabilities
	public int[,] SpMovePobabilities = new int[4, 3];
}
