/*
 * Rates the GPU at startup and turns the result into global shader and post-processing settings.
 * Initialize lowercases the graphics device name; GetPixelRate matches a vendor substring and
 * looks up a per-model rate in paired ID and rate tables. GetQualityLevel scales that rate by CPU
 * count and video memory, then divides by screen megapixels to pick Low, Med or High. The level
 * goes to Globals.m_iQualityLevel, which AdjustQualitySettings reads together with the vendor
 * flags and m_iFillRate left by earlier steps, so these must run in that order.
 */
using System;
using System.Text.RegularExpressions;

using UnityEngine;

public class QualityLevel
{
	/// <summary>
	/// Values 0 to 2 are stored as plain ints and compared numerically, so their order matters.
	/// </summary>
	private enum EQualityLevel 
	{
		EQualityLevel_Low = 0,
		EQualityLevel_Med,
		EQualityLevel_High,
	};
	
	/// <summary>
	/// When set before Initialize runs, this replaces the detected level with High.
	/// </summary>
	public static bool ForceHighQuality = false;
	
	/// <summary>
	/// Vendor flags are reset and set by GetPixelRate(string), then read by GetQualityLevel and
	/// AdjustQualitySettings.
	/// </summary>
	static bool m_bIsMali = false;
	static bool m_bIsTegra = false;
	static bool m_bIsIntel = false;
	
	/// <summary>
	/// Each ID table is sorted ascending and paired by index with its rate table, so both arrays
	/// must keep equal length.
	/// </summary>
	static int[] m_adrenoID = { 200, 205, 220, 225, 302, 305, 320, 330, 420 };
    static int[] m_adrenoPixelRate = { 245, 245, 250, 520, 0, 800, 32000, 36000, 40000 };
	
	static int[] m_maliID = { 400, 450 };
    static int[] m_maliPixelRate = { 0, 800 };
	
	static int[] m_powerVRID = { 520, 530, 531, 535, 540, 543, 544, 545, 554 };
	static int[] m_powerVRPixelRate = { 100, 200, 200, 200, 200, 1000, 1000, 20000, 40000 };
	
	static int[] m_tegraVRID = { 2, 3, 4 };
	static int[] m_tegraPixelRate = { 245, 800, 1000 };
	
    /// <summary>
    /// Holds the scaled rate; AdjustQualitySettings also tests it against 20000.
    /// </summary>
    static int m_iFillRate = 0;	
	static int m_iPixelFillRate = 0;
	static int m_iCPUCount = 0;
	static int m_iVideoMemory = 0;
	static int m_iShaderLevel = 0;
	
	static bool m_bInit = false;
	
	public static int m_iShaderLODLevel = 200;
	public static bool m_bUseDof = true;
	public static bool m_bOutline = false;
	public static bool m_bUseGodRays = true;
	public static bool m_bUseBloom = true;
	public static bool m_bUseLensFlares = true;
	public static bool m_bUseDirtFlares = true;
	public static bool m_bVeryHighQuality = true;
	public static bool m_bUseCombinedBloomDOF = false;
	public static bool m_bUseBokehDOF = true;
	public static bool m_bUseHQBokeh = true;
	public static bool m_bUseHeatHaze = true;
	public static bool m_bUsePPOnlyInMenu = false;
	public static bool m_bUseDOFOnlyInMenu = false;
	
	public const int m_iShaderLowestLOD = 100;
	public const int m_iShaderLowLOD = 200;
	public const int m_iShaderMedLOD = 300;
	public const int m_iShaderHighLOD = 400;
	
	const int m_highMark = 800;
	const int m_mediumMark = 500;
	
	/// <summary>
	/// Captured only on the first Initialize call and reused after that.
	/// </summary>
	private static int m_iScreenWidth;
	private static int m_iScreenHeight;
	
	/// <summary>
	/// Only the first number in the name counts: it maps to the first ID at or above it, or to the
	/// last index if it exceeds all IDs, so the loop always returns on its first match. For "adreno
	/// (tm) 320", 320 gives index 6. A name without digits gives 0, as does an unparsable number,
	/// because -1 is below every ID.
	/// </summary>
	static int GetIndex(string a_name, int[] a_id)
	{
		Regex rx = new Regex(@"\d+");
		MatchCollection matches = rx.Matches(a_name);
		
		foreach (Match match in matches)
		{
			string str = match.Groups[0].ToString();
			
			int iTmp = -1;
			
			try
			{
				iTmp = int.Parse(str);
			}
			catch{}			
			
			for(int i = 0; i < a_id.Length; ++i)
			{
				if(a_id[i] >= iTmp)
				{
					return i;
				}
			}
		
			if(a_id[a_id.Length - 1] < iTmp)
			{
				return a_id.Length - 1;
			}
		}
		
		return 0;
	}
	
	static int GetPixelRate(string a_name, int[] a_id, int[] a_rate)
	{
		int ind = GetIndex(a_name, a_id);
		return a_rate[ind];
	}
	
	/// <summary>
	/// Example: rate 800 with four CPUs doubles to 1600, and 512 MB of video memory doubles it to
	/// 3200. At 1280x720 the height exceeds 480, so fRes is 0.9216 × 0.64, about 0.59, and 3200 /
	/// 0.59 is about 5400, above 800, so High.
	/// </summary>
	static EQualityLevel GetQualityLevel(int a_iPixelRate)
	{
		m_iFillRate = a_iPixelRate;
		m_iPixelFillRate = a_iPixelRate;
		m_iCPUCount = SystemInfo.processorCount;
		m_iVideoMemory = SystemInfo.graphicsMemorySize;
		m_iShaderLevel = SystemInfo.graphicsShaderLevel;
		
		// A single core zeroes the rate, giving Low unless a Mali or Tegra override below replaces
		// it.
		if(m_iCPUCount <= 1)
		{
			m_iFillRate = 0;
		}
		
		if(m_iCPUCount >= 6)
		{
			m_iFillRate *= 3;
		}
		else if(m_iCPUCount >= 3)
		{
			m_iFillRate *= 2;
		}		
		
		// m_iShaderHighLOD (400) doubles here as a video memory threshold in megabytes.
		if(m_iVideoMemory >= m_iShaderHighLOD)
		{
			m_iFillRate *= 2;
		}
		else if(m_iVideoMemory <= 128)
		{
			m_iFillRate /= 2;
		}
		
		// The Mali and Tegra branches overwrite the scaled value outright. Mali tests the unscaled
		// rate, so a mali-400 (rate 0) always gets 0.
		if(m_bIsMali)
		{	
			if(SystemInfo.systemMemorySize > 1700 && a_iPixelRate > m_iShaderLowestLOD)
			{
				m_iFillRate = 10000;
			}
			else
			{
				m_iFillRate = 0;		
			}			
		}
		
		if(m_bIsTegra)
		{
			if(SystemInfo.systemMemorySize > 1500)
			{
				m_iFillRate = 10000;
			}
		}
		
		float fRes = 0;
		
		// Screens taller than 480 pixels count at 64% of their pixel count, which raises their
		// ratio.
		if(m_iScreenHeight > 480)
		{
			fRes = m_iScreenWidth * m_iScreenHeight * 0.64f / 1000000.0f;
		}
		else
		{
			fRes = m_iScreenWidth * m_iScreenHeight / 1000000.0f;
		}
		
		float fratio = m_iFillRate / fRes;
		
		if(fratio > m_highMark)
		{
			return EQualityLevel.EQualityLevel_High;
		}
		else if(fratio > m_mediumMark)
		{
			return EQualityLevel.EQualityLevel_Med;
		}
		else
		{
			return EQualityLevel.EQualityLevel_Low;
		}
	}

	/// <summary>
	/// Vendor substrings are checked in order and the first hit wins; an unknown vendor returns 0,
	/// which ends as Low.
	/// </summary>
	static int GetPixelRate(string a_name)
	{		
		m_bIsMali = false;
		m_bIsTegra = false;
		m_bIsIntel = false;
		
		if(a_name.Contains("adreno"))
		{
			return GetPixelRate(a_name, m_adrenoID, m_adrenoPixelRate);
		}
		else if(a_name.Contains("sgx"))
		{
			return GetPixelRate(a_name, m_powerVRID, m_powerVRPixelRate);
		}
		else if(a_name.Contains("mali"))
		{
			m_bIsMali = true;
			return GetPixelRate(a_name, m_maliID, m_maliPixelRate);
		}
		else if(a_name.Contains("tegra"))
		{
			m_bIsTegra = true;
			return GetPixelRate(a_name, m_tegraVRID, m_tegraPixelRate);
		}
		else if(a_name.Contains("intel"))
		{
            m_bIsIntel = true;
			return 40000;
		}
		
		return 0;
	}

	public static void Initialize()
	{
		if(!m_bInit)
		{
			m_iScreenWidth = Screen.width;
			m_iScreenHeight = Screen.height;
			
			m_bInit = true;
		}

		int iEQuality = 0;

		// Lowercasing lets the substring checks in GetPixelRate match whatever the case of the
		// device name.
		iEQuality = (int) GetQualityLevel(GetPixelRate(SystemInfo.graphicsDeviceName.ToLower()));
		
		if(ForceHighQuality)
		{
			// GetHashCode on an enum yields its underlying value, here 2.
			iEQuality = QualityLevel.EQualityLevel.EQualityLevel_High.GetHashCode();
		}
		
		// These keywords are set the same way whatever level was picked.
		Shader.DisableKeyword ("HIGH_QUALITY");
		Shader.EnableKeyword ("LOW_QUALITY");
	
		// set soft vegitation
		if(iEQuality < QualityLevel.EQualityLevel.EQualityLevel_Med.GetHashCode())
		{
			QualitySettings.softVegetation = false;
		}
		else
		{
			QualitySettings.softVegetation = true;
			Shader.SetGlobalFloat("ShadowIntensityMult", 1.0f);
		}
		
		if(SystemInfo.supportsStencil > 0)
		{
			Shader.EnableKeyword ("STENCIL_SUPPORTED");
		}
		else
		{
			// Without stencil support, soft vegetation is turned off even on Med or High.
			QualitySettings.softVegetation = false;
			Shader.DisableKeyword ("STENCIL_SUPPORTED");
		}
		
		// AdjustQualitySettings switches on this value, so it must be stored first.
		Globals.m_iQualityLevel = iEQuality;
		
		AdjustQualitySettings();
	}
	
	/// <summary>
	/// Sets a base shader LOD from the level, then applies overrides in sequence, so a later
	/// matching block wins over an earlier one.
	/// </summary>
	static void AdjustQualitySettings()
	{
		m_bVeryHighQuality = false;
		
		m_bUsePPOnlyInMenu = false;
		
		m_bUseHeatHaze = false;
		
		switch(Globals.m_iQualityLevel)
		{
			case (int) EQualityLevel.EQualityLevel_Low :
				// low quality device
				m_iShaderLODLevel = m_iShaderLowLOD;
				break;
			case (int) EQualityLevel.EQualityLevel_Med :
				// med quality device
				m_iShaderLODLevel = m_iShaderLowLOD;
				break;
			case (int) EQualityLevel.EQualityLevel_High :
				// high quality device
				m_iShaderLODLevel = m_iShaderMedLOD;
				break;
			default:
				m_iShaderLODLevel = m_iShaderMedLOD;
				break;
		}
		
		m_bUseDof = true;
		m_bUseBloom = true;
		m_bUseGodRays = true;
		
		m_bUseLensFlares = false;
		m_bUseDirtFlares = false;
		
		m_bVeryHighQuality = false;
		
		m_bUseCombinedBloomDOF = true;
		m_bUseBokehDOF = false;
		m_bUseDOFOnlyInMenu = false;	
		
		// Picks Unity quality index 2, 1 or 0 from system memory in MB; m_mediumMark (500) doubles
		// here as a memory threshold.
		if(SystemInfo.systemMemorySize > 1700)
		{
			QualitySettings.SetQualityLevel(2);
		}
		else if(SystemInfo.systemMemorySize > m_mediumMark)
		{
			QualitySettings.SetQualityLevel(1);
		}
		else
		{
			QualitySettings.SetQualityLevel(0);
		}
		
		// A fixed Mali or Tegra value of 10000 never passes this test, while Intel's 40000 passes
		// unless halved or zeroed by CPU or memory scaling.
		if(m_iFillRate > 20000)
		{
			m_iShaderLODLevel = m_iShaderHighLOD;			
			m_bUseLensFlares = true;
			m_bUseDirtFlares = true;
			
			m_bVeryHighQuality = false;
			
			m_bUseCombinedBloomDOF = false;
			m_bUseBokehDOF = true;
			m_bUseHQBokeh = false;
			
			m_bUseHeatHaze = true;		
		}

		if(m_bIsIntel && SystemInfo.systemMemorySize > 1500)
		{
			QualitySettings.SetQualityLevel(2);
			
			m_iShaderLODLevel = m_iShaderHighLOD;			
			m_bUseLensFlares = true;
			m_bUseDirtFlares = true;
			
			m_bVeryHighQuality = true;
			
			m_bUseCombinedBloomDOF = false;
			m_bUseBokehDOF = true;
			m_bUseHQBokeh = false;
			
			m_bUseHeatHaze = true;
		}
		
		// A Tegra device with 1500 MB or less drops back to LOD 200 and menu-only post-processing,
		// undoing the fill-rate block above.
		if(m_bIsTegra)
		{
			if(SystemInfo.systemMemorySize > 1500)
			{
				QualitySettings.SetQualityLevel(2);
				
				m_iShaderLODLevel = m_iShaderHighLOD;			
				m_bUseLensFlares = true;
				m_bUseDirtFlares = true;
				
				m_bVeryHighQuality = true;
				m_bUseCombinedBloomDOF = false;
				m_bUseBokehDOF = true;
				m_bUseHQBokeh = true;
				
				m_bUseHeatHaze = true;
			}
			else
			{
				m_iShaderLODLevel = m_iShaderLowLOD;
				
				m_bUsePPOnlyInMenu = true;
			}					
		}
		
		// Reads the live Screen.height, not the size cached in Initialize.
		if(Screen.height < 700)
		{
			m_bUsePPOnlyInMenu = true;
		}	
	}
}
