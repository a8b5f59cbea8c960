/*
 * Shows a banner popup that reports the player's daily challenge score against a milestone target.
 * Start caches the background, its description text and its TweenPosition. RunBannerAnim fills in
 * the text and replays the tween, but only while the tween is not already running. ShowScreen
 * activates the object and plays the achievement sound. It also stores any nonzero indices in
 * static fields, which GetIndex and GetSubIndex read back.
 */
using UnityEngine;
using System.Collections.Generic;

public class DailychallengePopUp : BaseScreen, IScreen 
{
		private SpriteText m_discText;

		private Transform  m_transAchievement_bg;

		/// <summary>
		/// Static, so the value is shared by every instance. It keeps its last nonzero value,
		/// because ShowScreen ignores a zero argument.
		/// </summary>
		private static int m_iIndex;
		private static int m_iSubIndex;
		private List<string> m_strQueue = new List<string>();

		TweenPosition tw_position;

		void Start()
		{
				base.Start();
				GetAllHandler();
				InitScreen();
		}
		public void GetAllHandler()
		 {
				m_transAchievement_bg = m_CB.Find("bg");

				m_discText = m_transAchievement_bg.Find("discText").GetComponent<SpriteText>();
				tw_position = m_transAchievement_bg.GetComponent<TweenPosition>();

		 }
		public void InitScreen()
		 {
		 }
		void SetDataForMsg()
		{
			// A current milestone of -1 returns early and leaves whatever text was shown before.
			if(DailyChallenge.Instance.m_iCurrMilestone!=-1)
			{
			if(DailyChallenge.Instance.AllMilestonesAchieved())
			{
				 int last ;
				 int text ;
				 // With all milestones done, the last milestone's score is shown over itself. For
				 // example, three milestones give last = 2, and a target of 500 shows as
				 // "500/500".
				 last= DailyChallenge.Instance.m_objDailyChallengeSO.m_listMilestone.Count-1;
				 text =  DailyChallenge.Instance.m_objDailyChallengeSO.m_listMilestone[last].m_MilestoneScore;
				m_discText.Text =  GetValueText("DC_objective_score_text") +  text + "/" + text;

			}
			else
			{
				int curr= DailyChallenge.Instance.m_iCurrMilestone + 1;
				// Otherwise the accumulated objective score is shown over the current milestone's
				// target, e.g. "320/500".
				m_discText.Text = GetValueText("DC_objective_score_text") +  DailyChallenge.Instance.m_iObjectiveTotalScore + "/" + DailyChallenge.Instance.m_objDailyChallengeSO.m_listMilestone[DailyChallenge.Instance.m_iCurrMilestone].m_MilestoneScore.ToString();


			}
			}
			else
			{
				return;
			}
		}
		public void RunBannerAnim()
		 {
				if(tw_position!=null)
				{
				// An enabled tween is still playing, so a call made during playback does nothing.
				if(tw_position.enabled==false)
					{

					SetDataForMsg();

					PlayBannerAnimation();
					}
				}
		 }
		public void PlayBannerAnimation()
		 {
			// Resetting first makes each run start from the tween's beginning position, not from
			// where the last run stopped.
			tw_position.ResetToBeginning();

			tw_position.PlayForward();
			
		 }

		public void OnTweenFinished()
		 {
		 }

		public void ShowScreen(int index, int subIndex)
		 {

				if(index != 0)
				{
						m_iIndex = index;
				}
				if(subIndex != 0)
				{
					   m_iSubIndex = subIndex;
				}
				 transform.gameObject.SetActive(true);
				 SoundMangerHandle.PlaySound(SoundEffect.Achievement_unlocked);

		 }

		public void HideScreen()
		 {
				transform.gameObject.SetActive(false);
		 }

		public void UpdateScreen()
		 {
		 }

		public void ShowPanel(string strPanelName)
		 {
		 }

		public void HidePanel()
		 {
		 }

		public string GetBackScreenName()
		 {
				return null;
		 }
		public int GetIndex()
		 {
				return m_iIndex;
		 }
		public int GetSubIndex()
		 {
				return m_iSubIndex;
		 }
}
