using UnityEngine;
using ZalreLia;
using UnityEngine.UI;

public class GenericPanelScreen : PopupMessageScreen, IScreen {
		
	#region Private Variables

	/// <summary>
	/// Static, so both indices are shared by every instance of this screen and survive hiding it.
	/// </summary>
	static int m_iIndex;
	static int m_iSubIndex;

	#endregion	
	
	#region Public Functions
	public GenericPanelScreen ()
	{
		
	}

	
	void Start () {
		base.Start();
		GetAllHandler ();
		InitScreen ();
	}
	
	public void GetAllHandler()
	{
	}
	
	
	public void InitScreen()
	{
	}
	
	/// <summary>
	/// A zero argument keeps the stored value: ShowScreen(3) then ShowScreen() leaves the index at
	/// 3, so this method cannot reset either index to zero.
	/// </summary>
	public void ShowScreen(int index = 0,int subIndex = 0)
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
	
	/// <summary>
	/// Always "NONE", whatever the indices hold.
	/// </summary>
	public string GetBackScreenName()
	{
		return "NONE";
	}

	public int GetIndex()
	{
		return m_iIndex;
	}

	public int GetSubIndex()
	{
		return m_iSubIndex;
	}
	
	#endregion	
}
