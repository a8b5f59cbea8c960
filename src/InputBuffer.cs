/*
 * Keeps the last six inputs with their timestamps, slot 0 newest and slot 5 oldest, and maps
 * recent input sequences to character moves. PushInputBuffer shifts older entries toward slot 5
 * and stores the new one. UpdateInputBuffer clears any entry older than half a second.
 * CheckInputBufferMove joins slots into comma-separated keys and looks them up in a table filled
 * by ReadBufferControlMappingFile, so that file must be read before any move can match. Static
 * members track swipe counting for special moves through Globals.
 */
using UnityEngine;
using System.Collections.Generic;

public class InputBuffer {
	private string strBuffer;
	/// <summary>
	/// Parallel to inputBufferTime: index i of both arrays describes the same entry, and a time of
	/// 0 marks an empty slot.
	/// </summary>
	private InputControl[] inputBuffer = new InputControl[6] ;
	private float[] inputBufferTime = new float[6] ;
	private const float bufferClearTime = 0.5f;
	private string tempBuffer ;
	
	private Dictionary <string,CharacterState > controlMappingList = new Dictionary<string,CharacterState > ();
	private Rect bufferRect = new Rect(10,100,600,20);
	
	public void ShowInputBuffer(){
	}
	/// <summary>
	/// Shifts from slot 4 down to slot 0, so each value moves on before it is overwritten; slot 5's
	/// old value is dropped. A slot whose source is None keeps its current value.
	/// </summary>
	public void PushInputBuffer(InputControl val){
		if(inputBuffer[4] != InputControl.None){
			inputBuffer[5]  		= inputBuffer[4];
			inputBufferTime[5]  	= inputBufferTime[4]; 
		}	
		if(inputBuffer[3]  != InputControl.None){
			inputBuffer[4]  		= inputBuffer[3];
			inputBufferTime[4]  	= inputBufferTime[3]; 
		}
		if(inputBuffer[2]  != InputControl.None){
			inputBuffer[3]  		= inputBuffer[2];
			inputBufferTime[3]  	= inputBufferTime[2]; 
		}
		if(inputBuffer[1]  != InputControl.None){
			inputBuffer[2]  		= inputBuffer[1];
			inputBufferTime[2]  	= inputBufferTime[1]; 
		}
		if(inputBuffer[0] != InputControl.None){
			inputBuffer[1]  		= inputBuffer[0];
			inputBufferTime[1]  	= inputBufferTime[0]; 
		}
		inputBuffer[0] 			= val;
    	inputBufferTime[0]  	= Time.time;
	}
	
	public void UpdateInputBuffer(){
		// Each slot expires on its own once Time.time passes its stamp plus 0.5 s; an entry pushed
		// at 3.0 s is cleared on the first update after 3.5 s.
		if(inputBufferTime[5] != 0.0f && Time.time > inputBufferTime[5] + bufferClearTime){
			inputBuffer[5] 		= InputControl.None;
			inputBufferTime[5]	= 0.0f;
		}
		if(inputBufferTime[4] != 0.0f && Time.time > inputBufferTime[4] + bufferClearTime){
			inputBuffer[4] 		= InputControl.None;
			inputBufferTime[4]	= 0.0f;
		}
		if(inputBufferTime[3] != 0.0f && Time.time > inputBufferTime[3] + bufferClearTime){
			inputBuffer[3] 		= InputControl.None;
			inputBufferTime[3]	= 0.0f;
		}	
		if(inputBufferTime[2] != 0.0f && Time.time > inputBufferTime[2] + bufferClearTime){
			inputBuffer[2] 		= InputControl.None;
			inputBufferTime[2]	= 0.0f;
		}
		if(inputBufferTime[1] != 0.0f && Time.time > inputBufferTime[1] + bufferClearTime){
			inputBuffer[1] 		= InputControl.None;
			inputBufferTime[1]	= 0.0f;
		}
		if(inputBufferTime[0] != 0.0f && Time.time > inputBufferTime[0] + bufferClearTime){
			inputBuffer[0] 		= InputControl.None;
			inputBufferTime[0]	= 0.0f;
		}
	}
	public void ClearInputBuffer() {
		inputBuffer[5]  		= InputControl.None;
		inputBuffer[4]  		= InputControl.None;
		inputBuffer[3]  		= InputControl.None;
		inputBuffer[2]  		= InputControl.None;
		inputBuffer[1]  		= InputControl.None;
		inputBuffer[0]  		= InputControl.None;
		
		inputBufferTime[5]  	= 0;
		inputBufferTime[4]  	= 0;
		inputBufferTime[3]  	= 0;
		inputBufferTime[2]  	= 0;
		inputBufferTime[1]  	= 0;
		inputBufferTime[0]  	= 0;	
	}
	
	/// <summary>
	/// Tries the longest key first: six slots, then five, down to two, returning the first match.
	/// Returns None otherwise, and a single input is never looked up. Keys use the enum names of
	/// the entries, oldest first, so with A in slot 1 and B in slot 0 the two-slot key is "A,B".
	/// Longer keys include "None" for empty slots.
	/// </summary>
	public CharacterState CheckInputBufferMove() {
	
		 CharacterState SelectedMove = CharacterState.None;
 		 tempBuffer = inputBuffer[5] + "," + inputBuffer[4] + "," + inputBuffer[3] + "," + inputBuffer[2] + "," + inputBuffer[1] + "," + inputBuffer[0];
		if(controlMappingList.ContainsKey(tempBuffer)){
			SelectedMove = controlMappingList[tempBuffer];
		  	return SelectedMove;
		}
		
		tempBuffer = inputBuffer[4] + "," + inputBuffer[3] + "," + inputBuffer[2] + "," + inputBuffer[1] + "," + inputBuffer[0];	
		if(controlMappingList.ContainsKey(tempBuffer)){
			SelectedMove = controlMappingList[tempBuffer];
		  	return SelectedMove;
		}
		
		tempBuffer = inputBuffer[3] + "," + inputBuffer[2] + "," + inputBuffer[1] + "," + inputBuffer[0];	
		if(controlMappingList.ContainsKey(tempBuffer)){
			SelectedMove = controlMappingList[tempBuffer];
		  	return SelectedMove;
		}	
		
		tempBuffer = inputBuffer[2] + "," + inputBuffer[1] + "," + inputBuffer[0];	
		if(controlMappingList.ContainsKey(tempBuffer)){
			SelectedMove = controlMappingList[tempBuffer];
		  	return SelectedMove;
		}	
			
		tempBuffer = inputBuffer[1] + "," + inputBuffer[0];	
		if(controlMappingList.ContainsKey(tempBuffer)){
			SelectedMove = controlMappingList[tempBuffer];
		  	return SelectedMove;
		}	
		return SelectedMove;
	}

	
	
	/// <summary>
	/// Each non-comment, non-blank line has the form "State-keys". The part before the first '-'
	/// must be an exact CharacterState name, or Enum.Parse throws. The trimmed part after it is the
	/// key. Dictionary.Add throws on a duplicate key, so calling this twice on one instance fails.
	/// </summary>
	public void ReadBufferControlMappingFile()
	{
		TextAsset controlMapTextAsset = (TextAsset) AssetBundles.LoadResource("data/input_control/buffer_controls_mapping",null,typeof(TextAsset));
		
		string[] controlMapText	= controlMapTextAsset.text.Split('\n');
		
		foreach(string textLine in controlMapText){
			if(! textLine.StartsWith("#")&&  textLine.Trim()!= string.Empty ){
				string[] val = textLine.Split('-');
				controlMappingList.Add(val[1].Trim(),(CharacterState ) System.Enum.Parse(typeof(CharacterState),val[0]));
			}
		}
		controlMapText = null;
	}

	
	/// <summary>
	/// Returns the array itself, so writes by the caller change this buffer.
	/// </summary>
	public InputControl[]  GetInputBuffer(){
		return inputBuffer;
	}
	
//---------------- Method added to Push Swipe command into the input list used in special move streaks--------------------//
	public void AddInputToBuffer (FingerGestures.SwipeDirection gestureDirection , bool isSwipe)
	{
		// A swipe counts only in the matching special-move state: Right during SpecialMove2 or its
		// reaction, and Up during SpecialMove3 or its reaction. Each counted swipe increments the
		// global count and sets the active flag to isSwipe.
		if((Globals.currSpecialMoveState == CharacterState.SpecialMove2) || (Globals.currSpecialMoveState == CharacterState.SpecialMove2Reaction))
		{
			if(gestureDirection == FingerGestures.SwipeDirection.Right)
			{
				bIsSpecialMoveSwipeActive = isSwipe;	
				Globals.m_swipeCount++;
			}	
		}
		
		
		if((Globals.currSpecialMoveState == CharacterState.SpecialMove3) || (Globals.currSpecialMoveState == CharacterState.SpecialMove3Reaction))
		{
			if(gestureDirection == FingerGestures.SwipeDirection.Up)
			{
				bIsSpecialMoveSwipeActive = isSwipe;	
				Globals.m_swipeCount++;
			}
		}

	}


	/// <summary>
	/// Static, so it is shared by every InputBuffer.
	/// </summary>
	public static bool bIsSpecialMoveSwipeActive = false;
	
	//------------------------------ Clear Special Move Input --------------------------------------------------//
	public static void ResetSpecialMoveSwipeData()
	{
		// Clears the special-move state, the swipe enable flag, the active flag and the swipe
		// count.
		Globals.currSpecialMoveState 	= CharacterState.None;
		Globals.bIsSwipeEnable			= false;
		InputBuffer.bIsSpecialMoveSwipeActive	= false;
		Globals.m_swipeCount		= 0;
	}

}
