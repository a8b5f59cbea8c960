/*
 * Tracks one AI team member's tagging state and decides when it should enter or leave play. The
 * constructor reads shared comma-separated parameter lines, loads the factors for the line
 * matching its initial type and registers itself with AITaggingController. Init must supply the
 * robots before Update, TagIn or TagOut run, because those dereference player. Update only raises
 * bNeedsToTagIn or bNeedsToTagOut according to the current type. TagIn and TagOut clear the flags
 * and bump the counters. The TagInCount setter switches mode, which changes the type that Update
 * later checks.
 */
using UnityEngine;
using System;

public class TagData {
	/// <summary>
	/// Overwritten by SetMode from typeInitial, typeAfter or NIGHT_WATCHMAN, so assignments made
	/// elsewhere last only until the next tag-in.
	/// </summary>
	public AITaggingController.AI_Type type;

	private AITaggingController.AI_Type typeInitial;
	private AITaggingController.AI_Type typeAfter;

	private AITaggingController.AI_TagMode mode;

	public RobotData player;
	public RobotData opponent;

	private int tagInCount, tagOutCount;
	private float tagInNormalFac, tagInForcedFac;
	private float tagOutFac_1, tagOutFac_2;

	/// <summary>
	/// tagInHealth is the health snapshot from TagIn, which the NORMAL tag-out threshold scales.
	/// </summary>
	private float tagInHealth, tagInSPP;

	public bool bIsPlaying;

	public bool bNeedsToTagIn;
	public bool bNeedsToTagOut;

	public bool bSpecialPending;

	public TagData( AITaggingController.AI_Type type_initial, AITaggingController.AI_Type type_after )
	{
		typeInitial = type_initial;
		typeAfter = type_after;

		tagInCount = 0;
		tagOutCount = 0;

		player = null;
		opponent = null;

		ReadDataFile();

		SetMode( AITaggingController.AI_TagMode.TAG_1 );
	}

	~TagData()
	{
		Reset();

		player = null;
		opponent = null;
	}

	public void Reset()
	{
		tagInCount = 0;
		tagOutCount = 0;

		tagInNormalFac = 0f;
		tagInForcedFac = 0f;

		tagOutFac_1 = 0f;
		tagOutFac_2 = 0f;

		tagInHealth = 0f;
		tagInSPP = 0f;

		bIsPlaying = false;

		bNeedsToTagIn = false;
		bNeedsToTagOut = false;

		bSpecialPending = false;
	}

	private void ReadDataFile()
	{
		// The split lines are cached on the controller, so the file is read once and shared by
		// every TagData built afterwards.
		if( AITaggingController.Instance.tagging_params == null )
		{
			AITaggingController.Instance.tagging_params = Utility.GetFileData( "AITagging/tagging_params.txt" ).Split( '\n' );
		}

		foreach( string str in AITaggingController.Instance.tagging_params )
		{
			if( !str.StartsWith( "#" ) )
			{
				// Trim strips a trailing '\r'. Lines that start with '#' or have fewer than two
				// fields are skipped.
				string[] config = str.Trim().Split( ',' );

				if( config != null && config.Length > 1 )
				{
					int index = 0;

					// Field order is type, tagOutFac_1, tagOutFac_2, tagInNormalFac,
					// tagInForcedFac. Enum.Parse throws on an unknown type name, and a matching
					// line with under five fields throws on indexing. If several lines match, the
					// last line's factors win and AddTagData is called once per match.
					if( typeInitial == (AITaggingController.AI_Type)Enum.Parse( typeof( AITaggingController.AI_Type ), config[index++] ) )
					{
						tagOutFac_1 = Convert.ToSingle( config[index++] );
						tagOutFac_2 = Convert.ToSingle( config[index++] );

						tagInNormalFac = Convert.ToSingle( config[index++] );
						tagInForcedFac = Convert.ToSingle( config[index++] );

						AITaggingController.Instance.AddTagData( this );
					}
				}
			}
		}
	}

	public void Init( RobotData playerRobot, RobotData opponentRobot )
	{
		player = playerRobot;
		opponent = opponentRobot;
	}

	public void Update( float deltaTime )
	{
		// Flags are only ever set true here; only TagIn, TagOut or Reset clear them.
		switch( type )
		{
			case AITaggingController.AI_Type.NORMAL:
				if( bIsPlaying )
				{
					// Example: tagInHealth 1000 and tagOutFac_1 0.4 request a tag-out once health
					// is at or below 400.
					if( player.m_acRobot.HealthSystemReference.CurrentHealth <= ( tagInHealth * tagOutFac_1 ) )
					{
						bNeedsToTagOut = true;
					}
				}
				break;
			case AITaggingController.AI_Type.NIGHT_WATCHMAN:
				if( bIsPlaying )
				{
					if( player.m_acRobot.HealthSystemReference.WillDie() )
					{
						bNeedsToTagOut = true;
					}
				}
				break;
			case AITaggingController.AI_Type.DPS:
				if( bIsPlaying )
				{
					// Example with armor 500, fac1 0.6, fac2 0.3: health 280 at SP level 1 tags
					// out, but at SP level 0 it needs health of 150 or less.
					if( player.m_acRobot.HealthSystemReference.CurrentHealth <= ( player.m_acRobot.HealthSystemReference.APS_Actual.Armor * tagOutFac_1 ) && (int)player.m_acRobot.BattleMeter.mCurrentSplevel >= 1 )
					{
						bNeedsToTagOut = true;
					}
					else if ( player.m_acRobot.HealthSystemReference.CurrentHealth <= ( player.m_acRobot.HealthSystemReference.APS_Actual.Armor * tagOutFac_2 ))
					{
						bNeedsToTagOut = true;
					}
				}
				else
				{
					if( (int)player.m_acRobot.BattleMeter.mCurrentSplevel >= 1 )
					{
						bNeedsToTagIn = true;
					}
				}
				break;
			case AITaggingController.AI_Type.TANK:
				if( bIsPlaying )
				{
					if( player.m_acRobot.HealthSystemReference.CurrentHealth <= ( player.m_acRobot.HealthSystemReference.APS_Actual.Armor * tagOutFac_1 ) )
					{
						bNeedsToTagOut = true;
					}
				}
				else
				{
					// A benched TANK tags in at SP level 2. At level 1 it tags in only when the
					// currently playing member's health has fallen to its own armor times
					// tagInForcedFac.
					if( (int)player.m_acRobot.BattleMeter.mCurrentSplevel >= 2 )
					{
						bNeedsToTagIn = true;
					}
					else if( AITaggingController.Playing.player.m_acRobot.HealthSystemReference.CurrentHealth <= ( AITaggingController.Playing.player.m_acRobot.HealthSystemReference.APS_Actual.Armor * tagInForcedFac ) &&
								(int)player.m_acRobot.BattleMeter.mCurrentSplevel >= 1 )
					{
						bNeedsToTagIn = true;
					}
				}
				break;
		}
	}

	private void SetMode( AITaggingController.AI_TagMode toMode )
	{
		switch( toMode )
		{
			case AITaggingController.AI_TagMode.TAG_1:
				mode = toMode;
				type = typeInitial;
				break;
			case AITaggingController.AI_TagMode.TAG_2:
				mode = toMode;
				type = typeAfter;
				break;
			case AITaggingController.AI_TagMode.TAG_3:
				mode = toMode;
				type = AITaggingController.AI_Type.NIGHT_WATCHMAN;
				break;
		}
	}

	public int TagInCount
	{
		get { return tagInCount; }
		set {
			tagInCount = value;

			// Counts of 1 or less give TAG_1, 2 gives TAG_2 and 3 or more give TAG_3, which forces
			// NIGHT_WATCHMAN.
			if( tagInCount <= 1 )
			{
				SetMode( AITaggingController.AI_TagMode.TAG_1 );
			}
			else if( tagInCount == 2 )
			{
				SetMode( AITaggingController.AI_TagMode.TAG_2 );
			}
			else if( tagInCount > 2 )
			{
				SetMode( AITaggingController.AI_TagMode.TAG_3 );
			}
		}
	}

	public int TagOutCount
	{
		get { return tagOutCount; }
		set { tagOutCount = value; }
	}

	public void TagIn()
	{
		bIsPlaying = true;
		bNeedsToTagIn = false;
		bNeedsToTagOut = false;

		// The snapshot is taken on entry, so the NORMAL threshold stays fixed while this member
		// plays.
		tagInHealth = player.m_acRobot.HealthSystemReference.CurrentHealth;
		tagInSPP = player.m_acRobot.BattleMeter.BattleGaugePoints;
		bSpecialPending = player.m_acRobot.BattleMeter.IsInSpecial;

		// Goes through the property so the setter updates the mode and type.
		TagInCount++;
	}

	public void TagOut()
	{
		bIsPlaying = false;
		bNeedsToTagIn = false;
		bNeedsToTagOut = false;
		bSpecialPending = false;

		// Unlike TagInCount, this counter has no effect on mode.
		TagOutCount++;
	}
}
