using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// The order of these values must match strSounds in SoundManager, because (int) of a value indexes
/// the ordered spec table. Add a new effect at the same position in both.
/// </summary>
#if REPEAT_COPY // built from GameEnums.cs
public enum SoundEffect
{
	/// <summary>
	/// Player atom walk.
	/// </summary>
	wrb_sfx_atom_walk_left,
	wrb_sfx_atom_walk_right,

	/// <summary>
	/// Player walk common.
	/// </summary>
	wrb_sfx_common_walk_left,
	wrb_sfx_common_walk_right,

	/// <summary>
	/// Tiny Attack. 
	/// </summary>
	wrb_sfx_tiny_attack,

	/// <summary>
	/// Small Attack. 
	/// </summary>
	wrb_sfx_small_attack,

	/// <summary>
	/// Medium Attack. 
	/// </summary>
	wrb_sfx_medium_attack,

	/// <summary>
	/// Strong Attack. 
	/// </summary>
	wrb_sfx_heavy_attack,

	/// <summary>
	/// Super strong attack.
	/// </summary>
	wrb_sfx_super_heavy_attack,

	/// <summary>
	/// Power punch.
	/// </summary>
	wrb_sfx_extreme_attack,

	/// <summary>
	/// Enemy defending.
	/// </summary>
	wrb_sfx_block,

	/// <summary>
	/// Dash.
	/// </summary>
	wrb_sfx_charge,

	wrb_sfx_fall_impact_dirt_surface,

	wrb_sfx_fall_impact_metal,

	wrb_sfx_fall_metal_chain,

	wrb_sfx_atom_movement_left,

	wrb_sfx_atom_movement_right,

	wrb_sfx_common_movement_left,

	wrb_sfx_common_movement_right,

	wrb_sfx_rip_off_one_shot,

	wrb_sfx_rip_off_shortcircuit,

	wrb_sfx_dash_fwd_bwd_force,

	wrb_sfx_move_fwd_bwd,

	wrb_sfx_upgrade_chip,

	wrb_sfx_upgrade_parts,

	wrb_sfx_activate_robot,

	wrb_sfx_win_statistic_panel,

	wrb_sfx_win_statistic_panel_negative,

	wrb_sfx_battery_charge,

	wrb_sfx_battery_discharge,

	wrb_sfx_coins_reduced,

	wrb_sfx_cash_reduced,

	wrb_sfx_pulse,

	wrb_sfx_button_tap,

	wrb_sfx_tap_positive,

	wrb_sfx_tap_negative,

	wrb_sfx_achievement,

	wrb_sfx_popup,

	wrb_sfx_menu_scroll,

	/// <summary>
	/// Player Challenger.
	/// </summary>
	rsc_vo_challenger,

	wrb_vo_atom_victory,

	wrb_sfx_atom_intro,

	wrb_sfx_atom_win,

	wrb_sfx_short_transition,

	wrb_sfx_long_transition,

	wrb_sfx_short_bang,

	wrb_sfx_long_bang,

	wrb_vo_countdown_1,

	/// <summary>
	/// For battle count down effect.
	/// </summary>
	wrb_vo_countdown_2,

	wrb_vo_countdown_3,

	/// <summary>
	/// Count down fight.
	/// </summary>
	wrb_vo_countdown_fight,

	/// <summary>
	/// Maximum damage.
	/// </summary>
	wrb_vo_maximum_damage,

	/// <summary>
	/// Maximum defence.
	/// </summary>
	wrb_vo_maximum_defense,

	/// <summary>
	/// Minimum damage.
	/// </summary>
	wrb_vo_minimum_damage,

	/// <summary>
	/// Minimum defence.
	/// </summary>
	wrb_vo_minimum_defence,

	wrb_sfx_upgrade_selection,

	wrb_sfx_tournament_intro,

	wrb_sfx_ambush_taunt,

	wrb_sfx_sweep,

	wrb_sfx_mode_transition,

	wrb_sfx_button_fight,

	wrb_sfx_special_move_activate,

	wrb_sfx_special_move_charged,

	wrb_sfx_special_move_missed,

	wrb_sfx_special_move_2_activate,

	wrb_sfx_special_move_3_activate,

	wrb_sfx_tap_slider,

	wrb_sfx_camera_click,

	wrb_vo_you_win,

	wrb_vo_you_lose,

	wrb_sfx_timeout,

	wrb_sfx_dream_fight_transition,

	wrb_sfx_buff_button,

	wrb_sfx_buff_health,

	wrb_sfx_buff_battle_guage,

	wrb_sfx_card_flip,

	wrb_sfx_transition,

	wrb_sfx_right_card,

	wrb_sfx_blank_card,

	wrb_sfx_robot_upgrade,

	wrb_sfx_ambush_ingame_taunt,

	wrb_sfx_biowar_ingame_taunt,

	wrb_sfx_byor_parts_selection,

	wrb_sfx_byor_owned_parts_selection,

	wrb_sfx_byor_robot_created,

	rsc_sfx_counter,

	rsc_sfx_daily_reward_appear,

	rsc_sfx_daily_reward_disappear,

	rsc_sfx_daily_transition,

	rsc_sfx_fight_reward_appear,

	rsc_sfx_fight_reward_glow,

	rsc_sfx_fight_coin_transition,

	rsc_sfx_robot_stats,

	rsc_sfx_slam,

	rsc_sfx_vs,

	T3_sfx_grungy_ground_fall,

	mod_increase_lp_dmg,

	mod_reduce_opp_health,

	mod_final_breath,

	mod_crit_dmg_to_health,

	mod_increase_lp_hp_dmg,

	mod_perfect_block
}
#endif


/// <summary>
/// Plays effects through a pool of GameObjects, each holding one AudioSource. Each source is in
/// either activePool or deactivePool. Effects are looked up by enum index into
/// sounds_specs_Ordered.
/// </summary>
public class SoundManager : MonoBehaviour {
#region 															PUBLIC_VARIABLES
	/// <summary>
	/// Holds all the sounds of the game. UnASorted
	/// </summary>
	public Sound_Specs[] sounds_specs = new Sound_Specs[0];
#endregion 														PUBLIC_VARIABLES

#region 															PRIVATE_VARIABLES
	/// <summary>
	/// Holds all the sounds of the game, sorted as per SoundEffects.
	/// </summary>
	private Sound_Specs[] sounds_specs_Ordered;

	/// <summary>
	/// The last Globals.gSFXVol value seen, so that Update rescales only when the global value
	/// changes.
	/// </summary>
	private float tempVol;
	/// <summary>
	/// This is static, so every SoundManager shares one effects volume. It starts at 1 and
	/// SetVolume keeps it at 0.01 or above.
	/// </summary>
	private static float Volume = 1.0f;

	/// <summary>
	/// Default size of the pool, 5 deactive by default
	/// can grow as per requirements with a perf hit.
	/// </summary>
	private int PoolSize = 5;

	/// <summary>
	/// Holds the currently playing clips, auto removed if done.
	/// </summary>
	private List<GameObject> activePool = new List<GameObject>();

	/// <summary>
	/// Sounds that are not playing.
	/// </summary>
	private List<GameObject> deactivePool = new List<GameObject>();

	private List<SoundManagerObserver> observers = new List<SoundManagerObserver>();

	/// <summary>
	/// Sources paused through Pause, kept out of recycling until resumed.
	/// </summary>
	private List<GameObject> pausedPool = new List<GameObject>();

	//assets sorted as per SoundEffect
	private string[] strSounds = new string[] 
	{
		"wrb_sfx_atom_walk_left",
		"wrb_sfx_atom_walk_right",
		"wrb_sfx_common_walk_left",
		"wrb_sfx_common_walk_right",
		"wrb_sfx_tiny_attack",
		"wrb_sfx_small_attack",
		"wrb_sfx_medium_attack",
		"wrb_sfx_heavy_attack",
		"wrb_sfx_super_heavy_attack",
		"wrb_sfx_extreme_attack",
		"wrb_sfx_block",
		"wrb_sfx_charge",
		"wrb_sfx_fall_impact_dirt_surface",
		"wrb_sfx_fall_impact_metal",
		"wrb_sfx_fall_metal_chain",
		"wrb_sfx_atom_movement_left",
		"wrb_sfx_atom_movement_right",
		"wrb_sfx_common_movement_left",
		"wrb_sfx_common_movement_right",
		"wrb_sfx_rip_off_one_shot",
		"wrb_sfx_rip_off_shortcircuit",
		"wrb_sfx_dash_fwd_bwd_force",
		"wrb_sfx_move_fwd_bwd",
		"wrb_sfx_upgrade_chip",
		"wrb_sfx_upgrade_parts",
		"wrb_sfx_activate_robot",
		"wrb_sfx_win_statistic_panel",
		"wrb_sfx_win_statistic_panel_negative",
		"wrb_sfx_battery_charge",
		"wrb_sfx_battery_discharge",
		"wrb_sfx_coins_reduced",
		"wrb_sfx_cash_reduced",
		"wrb_sfx_pulse",
		"wrb_sfx_button_tap",
		"wrb_sfx_tap_positive",
		"wrb_sfx_tap_negative",
		"wrb_sfx_achievement",
		"wrb_sfx_popup",
		"wrb_sfx_menu_scroll",
		"rsc_vo_challenger",
		"wrb_vo_atom_victory",
		"wrb_sfx_atom_intro",
		"wrb_sfx_atom_win",
		"wrb_sfx_short_transition",
		"wrb_sfx_long_transition",
		"wrb_sfx_short_bang",
		"wrb_sfx_long_bang",
		"wrb_vo_countdown_1",
		"wrb_vo_countdown_2",
		"wrb_vo_countdown_3",
		"wrb_vo_countdown_fight",
		"wrb_vo_maximum_damage",
		"wrb_vo_maximum_defense",
		"wrb_vo_minimum_damage",
		"wrb_vo_minimum_defence",
		"wrb_sfx_upgrade_selection",
		"wrb_sfx_tournament_intro",
		"wrb_sfx_ambush_taunt",
		"wrb_sfx_sweep",
		"wrb_sfx_mode_transition",
		"wrb_sfx_button_fight",
		"wrb_sfx_special_move_activate",
		"wrb_sfx_special_move_charged",
		"wrb_sfx_special_move_missed",
		"wrb_sfx_special_move_2_activate",
		"wrb_sfx_special_move_3_activate",
		"wrb_sfx_tap_slider",
		"wrb_sfx_camera_click",
		"wrb_vo_you_win",
		"wrb_vo_you_lose",
		"wrb_sfx_timeout",
		"wrb_sfx_dream_fight_transition",
		"wrb_sfx_buff_button",
		"wrb_sfx_buff_health",
		"wrb_sfx_buff_battle_guage",
		"wrb_sfx_card_flip",
		"wrb_sfx_transition",
		"wrb_sfx_right_card",
		"wrb_sfx_blank_card",
		"wrb_sfx_robot_upgrade",
		"wrb_sfx_ambush_ingame_taunt",
		"wrb_sfx_biowar_ingame_taunt",
		"wrb_sfx_byor_parts_selection",
		"wrb_sfx_byor_owned_parts_selection",
		"wrb_sfx_byor_robot_created",
		"rsc_sfx_counter",
		"rsc_sfx_daily_reward_appear",
		"rsc_sfx_daily_reward_disappear",
		"rsc_sfx_daily_transition",
		"rsc_sfx_fight_reward_appear",
		"rsc_sfx_fight_reward_glow",
		"rsc_sfx_fight_coin_transition",
		"rsc_sfx_robot_stats",
		"rsc_sfx_slam",
		"rsc_sfx_vs",
		"T3_sfx_grungy_ground_fall",
		"mod_increase_lp_dmg",
		"mod_reduce_opp_health",
		"mod_final_breath",
		"mod_crit_dmg_to_health",
		"mod_increase_lp_hp_dmg",
		"mod_perfect_block"
	};
#endregion 													PRIVATE_VARIABLES

#region 							run_time_methods
	/// <summary>
	/// Builds the ordered table by comparing clip names with strSounds, ignoring case. The first
	/// matching spec wins. Names with no match leave a null entry, which the play methods check
	/// for.
	/// </summary>
	private void Awake () {
		SetVolume(Globals.gSFXVol);
		tempVol = Globals.gSFXVol;
		sounds_specs_Ordered = new Sound_Specs[strSounds.Length];
		for (int lindex = 0; lindex < strSounds.Length; lindex++)
		{
			string lsnd = strSounds [lindex].ToLower ();
			foreach (Sound_Specs ss in sounds_specs) 
			{
				if (ss.soundclip == null) {
					continue;
				}
				if (ss.soundclip.name.ToLower () == lsnd) {
					sounds_specs_Ordered [lindex] = ss;
					break;
				}
			}
		}

		// Pre-creates PoolSize inactive sources. Play calls create more when the pool is empty,
		// and those are later recycled into deactivePool too, so the pool grows but never shrinks.
		for (int lindex = 0; lindex < PoolSize; lindex++) {
			GameObject lgo = new GameObject ();
			lgo.name = "SoundGO_empty";
			lgo.AddComponent<AudioSource> ();
			lgo.SetActive (false);
			deactivePool.Add (lgo);
		}
	}

	private void Update()
	{
		if(Globals.gSFXVol != tempVol)
		{
			SetVolume(Globals.gSFXVol);
			tempVol = Globals.gSFXVol;
		}
	}
#endregion 						run_time_methods

#region 							public_methods
	public void AddObserver(SoundManagerObserver o)
	{
		observers.Add(o);
	}

	public void RemoveObserver(SoundManagerObserver o)
	{
		observers.Remove(o);
	}

	/// <summary>
	/// Returns null when no spec matched this effect in Awake and no clip was loaded for it since.
	/// </summary>
	public Sound_Specs GetSoundSpecs(SoundEffect snd)
	{
		return sounds_specs_Ordered [(int)snd];
	}

	/// <summary>
	/// Matches by clip reference, so two effects sharing a clip match each other. The spec for snd
	/// must be non-null; the play methods check this before calling.
	/// </summary>
	public bool IsAlreadyPlaying(SoundEffect snd, out GameObject aSrcGO)
	{
		aSrcGO = null;
		foreach (GameObject go in activePool) {
			if (go == null) {
				continue;
			}
			AudioSource lAudSrc = go.GetComponent<AudioSource> ();
			if (lAudSrc.clip == sounds_specs_Ordered [(int)snd].soundclip && lAudSrc.isPlaying) {
				aSrcGO = go;
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Stop the specified snd.
	/// </summary>
	/// <param name="snd">Snd.</param>
	public void Stop(SoundEffect snd)
	{
		if(sounds_specs_Ordered[(int)snd]==null) {
			return;
		}
		foreach (GameObject go in activePool)
		{
			if(go == null) {
				continue;
			}
			AudioSource lAudSrc = go.GetComponent<AudioSource> ();
			if (lAudSrc.clip != null && lAudSrc.clip == sounds_specs_Ordered [(int)snd].soundclip && lAudSrc.isPlaying) {
				lAudSrc.Stop ();
			}
		}
		MoveToDeactivePool ();
	}

	public void StopAll()
	{
		foreach (GameObject go in activePool)
		{
			if(go == null) {
				continue;
			}
			AudioSource lAudSrc = go.GetComponent<AudioSource> ();
			if (lAudSrc.isPlaying) {
				lAudSrc.Stop ();
			}
		}
		MoveToDeactivePool ();
	}

	public GameObject PlaySoundAtPoint(SoundEffect snd, Vector3 pt, ulong delay = 0)
	{
		if(sounds_specs_Ordered[(int)snd]==null) {
			return null;
		}
		if(sounds_specs_Ordered[(int)snd].soundclip == null) {
			return null;
		}
		GameObject lsndGO = null;
		Sound_Specs lss = sounds_specs_Ordered[(int)snd];
		// A spec without multiplePlay hands back the source already playing it instead of starting
		// a second copy.
		if (!lss.multiplePlay && IsAlreadyPlaying (snd, out lsndGO)) {
			return lsndGO;
		}
		lsndGO = GetUnusedGameObject ();
		if (lsndGO == null) {
			lsndGO = new GameObject ();
			lsndGO.AddComponent<AudioSource> ();
		}
		lsndGO.SetActive (true);
		// Named after the effect so active sources can be told apart in the hierarchy.
		lsndGO.name = "SoundGO_"+snd;
		lsndGO.transform.position = pt;
		AudioSource lASrc = lsndGO.GetComponent<AudioSource> ();
		lASrc.clip = lss.soundclip;
		// Spec volume times global volume, for example 0.8 * 0.5 = 0.4. SetVolume later rescales
		// it by ratio.
		lASrc.volume = lss.sound_volume * SoundManager.Volume;
		lASrc.minDistance = lss.minDist;
		lASrc.maxDistance = lss.maxDist;
		lASrc.rolloffMode = lss.rolloffMode;
		lASrc.priority = lss.priority;
		lASrc.loop = lss.loop;
		// The delay is in samples at 44100 Hz. For example, 22050 becomes a 0.5 s delay.
		lASrc.PlayDelayed ((float)delay / 44100f);
		activePool.Add (lsndGO);
		// Schedules a recycle pass 0.1 s after the clip length.
		Invoke ("MoveToDeactivePool", lASrc.clip.length + 0.1f);
		return lsndGO;
	}

	/// <summary>
	/// Uses vol in place of the global volume, plays at once at the origin, and ignores any delay.
	/// The source still sits in activePool, so SetVolume rescales it.
	/// </summary>
	public GameObject PlaySoundwithVolume(SoundEffect snd, float vol)
	{
		if(sounds_specs_Ordered[(int)snd]==null) {
			return null;
		}
		if(sounds_specs_Ordered[(int)snd].soundclip == null) {
			return null;
		}
		GameObject lsndGO = null;
		Sound_Specs lss = sounds_specs_Ordered[(int)snd];
		if (!lss.multiplePlay && IsAlreadyPlaying (snd, out lsndGO)) {
			return lsndGO;
		}
		lsndGO = GetUnusedGameObject ();
		if (lsndGO == null) {
			lsndGO = new GameObject ();
			lsndGO.AddComponent<AudioSource> ();
		}
		lsndGO.SetActive (true);
		lsndGO.name = "SoundGO_"+snd;
		lsndGO.transform.position = Vector3.zero;
		AudioSource lASrc = lsndGO.GetComponent<AudioSource> ();
		lASrc.clip = lss.soundclip;
		lASrc.volume = lss.sound_volume * vol;
		lASrc.minDistance = lss.minDist;
		lASrc.maxDistance = lss.maxDist;
		lASrc.rolloffMode = lss.rolloffMode;
		lASrc.priority = lss.priority;
		lASrc.loop = lss.loop;
		lASrc.Play ();
		activePool.Add (lsndGO);
		Invoke ("MoveToDeactivePool", lASrc.clip.length + 0.1f);
		return lsndGO;
	}

	/// <summary>
	/// Returns a deactive GameObject (Sound), if available. else null.
	/// </summary>
	/// <returns>The unused game object.</returns>
	private GameObject GetUnusedGameObject () {
		if (deactivePool.Count > 0) {
			GameObject lgo = deactivePool [0];
			deactivePool.Remove (lgo);
			return lgo;
		}
		return null;
	}

	/// <summary>
	/// Walks activePool backwards so every idle source can be removed in one pass. The clip is
	/// cleared so that clip-based lookups no longer match the idle source.
	/// </summary>
	private void MoveToDeactivePool () {
		for (int i = activePool.Count - 1; i >= 0; i--) {
			GameObject go = activePool [i];
			if (go != null) {
				AudioSource laSrc = go.GetComponent<AudioSource> ();
				if (!laSrc.isPlaying && !pausedPool.Contains (go)) {
					laSrc.clip = null;
					go.SetActive (false);
					deactivePool.Add (go);
					activePool.RemoveAt (i);
				}
			}
		}
	}

	/// <summary>
	/// Plays of this effect return null until LoadSFX or a clip-taking PlaySound sets a clip again.
	/// </summary>
	public void Release(SoundEffect snd)
	{
		if (sounds_specs_Ordered [(int)snd] != null) {
			sounds_specs_Ordered [(int)snd].soundclip = null;
		}
	}

	public GameObject PlaySound (SoundEffect snd) {
		return PlaySoundAtPoint (snd, Vector3.zero);
	}

	public GameObject PlaySound (SoundEffect snd, float delay) {
		// Seconds are converted to samples at 44100 Hz, so 1.5 s becomes 66150.
		ulong _delay = (ulong)(44100*delay);
		return PlaySoundAtPoint (snd, Vector3.zero, _delay);
	}

	public GameObject PlaySound (SoundEffect snd, string clipPath, float delay = 0, string name=null) {
		AudioClip _tmpClip = (AudioClip)AssetBundles.LoadResource(clipPath, null, typeof(AudioClip));
		if (_tmpClip == null) {
			if(Debug.isDebugBuild)	Debug.Log ("Clip Not Found....!");
			return null;
		}
		// This replaces the spec's clip for all later plays of this effect. An effect that Awake
		// matched to no spec gets a default one.
		if (sounds_specs_Ordered [(int)snd] == null)
			sounds_specs_Ordered [(int)snd] = new Sound_Specs ();
		sounds_specs_Ordered [(int)snd].soundclip = _tmpClip;
		ulong _delay = (ulong)(44100*delay);
		return PlaySoundAtPoint (snd, Vector3.zero, _delay);
	}

	public GameObject PlaySound (SoundEffect snd, AudioClip audClip) {
		if (sounds_specs_Ordered [(int)snd] == null)
			sounds_specs_Ordered [(int)snd] = new Sound_Specs ();
		sounds_specs_Ordered [(int)snd].soundclip = audClip;
		return PlaySoundAtPoint (snd, Vector3.zero);
	}

	public void LoadSFX(SoundEffect snd, string clipPath, string name = null)
	{
		// An effect that Awake matched to no spec gets a default one to hold the loaded clip.
		if (sounds_specs_Ordered[(int)snd] == null)
			sounds_specs_Ordered[(int)snd] = new Sound_Specs();
		AudioClip _tmpClip = (AudioClip)AssetBundles.LoadResource(clipPath, null, typeof(AudioClip));
		if (_tmpClip == null)
		{
			// On a failed load the old clip is cleared, so later plays return null instead of
			// playing a stale sound.
			sounds_specs_Ordered[(int)snd].soundclip = null;
			if(Debug.isDebugBuild) Debug.Log (clipPath+" Clip Not Found....!");
			return;
		}
		sounds_specs_Ordered[(int)snd].soundclip = _tmpClip;
	}

	/// <summary>
	/// Returns the current volume.
	/// </summary>
	/// <returns>The volume.</returns>
	public static float GetVolume () {
		return Volume;
	}

	public void SetVolume (float vol) {
		//Clamping because dividing by a zero volume fails!
		if (vol <= 0.0f) {
			vol = 0.01f;
		}
		// An unchanged value returns early, so observers are not notified.
		if (Volume == vol) {
			return;
		}
		// The ratio from old to new volume, applied to the sources already playing. Going from 0.5
		// to 1.0 gives 2, and a source at 0.4 becomes 0.8. The clamp to 0.01 keeps the old volume
		// nonzero for this division.
		float _sc = (vol / Volume);
		// Observers get the old and new values before Volume is updated.
		foreach (SoundManagerObserver o in observers) {
			o.SoundManagerVolumeChanged (Volume, vol);
		}
		Volume = vol;
		foreach (GameObject lsndGO in activePool) {
			if(lsndGO == null) {
				continue;
			}
			AudioSource lASrc = lsndGO.GetComponent<AudioSource> ();
			lASrc.volume = lASrc.volume * _sc;
		}
	}

	public void Pause(SoundEffect snd)
	{
		foreach (GameObject lgo in activePool)
		{
			if (lgo == null) {
				continue;
			}
			AudioSource las = lgo.GetComponent<AudioSource> ();
			// Matches by clip reference, and the spec for snd must be non-null. Only sources that
			// are currently playing are paused.
			if (las.isPlaying && las.clip == sounds_specs_Ordered [(int)snd].soundclip) {
				las.Pause ();
				if (!pausedPool.Contains (lgo)) {
					pausedPool.Add (lgo);
				}
			}
		}
	}

	public void Resume(SoundEffect snd)
	{
		foreach (GameObject lgo in activePool)
		{
			if (lgo == null) {
				continue;
			}
			AudioSource las = lgo.GetComponent<AudioSource> ();
			// Every active source holding this clip with time before its end is played, not only
			// the paused ones.
			if (las.clip == sounds_specs_Ordered [(int)snd].soundclip && las.time < las.clip.length) {
				las.Play ();
				pausedPool.Remove (lgo);
			}
		}
	}
#endregion 				menu_builtin_methods
}
