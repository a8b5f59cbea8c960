/*
 * Asset holding the EULA, privacy policy and terms text as strings.
 */
using UnityEngine;

[System.Serializable]
public class LegalPolicySO : ScriptableObject
{
    public string m_objEulaDesc;
	public string m_objPrivacyPolicyDesc;
	public string m_objTermsDesc;
}
