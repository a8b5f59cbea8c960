/*
 * Wraps the Facebook Unity SDK as a singleton created on first use. Login and logout maintain the
 * static facebookId and facebookPicURL. The posting, score and request methods each build a string
 * form and send it with FB.API to a Graph path under "me". Replies arrive asynchronously: methods
 * that take a callback pass back a bool, an error string or a count, and the others send without
 * handling a reply.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;

public class MyFaceBook
{
	private static MyFaceBook m_Instance;

	public static string facebookId = string.Empty;

	public static string facebookPicURL = string.Empty;

	public static MyFaceBook Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new MyFaceBook();
			}
			return m_Instance;
		}
	}

	public bool IsSessionValid
	{
		get
		{
			return FB.IsLoggedIn;
		}
	}

	public string accessToken
	{
		get
		{
			return (AccessToken.CurrentAccessToken != null) ? AccessToken.CurrentAccessToken.TokenString : string.Empty;
		}
	}

	public void Login(Action<bool> callback)
	{
		FB.LogInWithReadPermissions(new List<string> { "public_profile", "email", "user_friends" }, delegate(ILoginResult result)
		{
			// Success requires no error, no cancel and a logged-in SDK state, and only then is the
			// user id stored. The callback is called either way.
			bool bSuccess = result.Error == null && !result.Cancelled && FB.IsLoggedIn;
			if (bSuccess)
			{
				facebookId = AccessToken.CurrentAccessToken.UserId;
			}
			if (callback != null)
			{
				callback(bSuccess);
			}
		});
	}

	public void Logout()
	{
		FB.LogOut();
		// Clears the cached id and picture URL together with the SDK session.
		facebookId = string.Empty;
		facebookPicURL = string.Empty;
	}

	public void FacebookImagePosting(byte[] image, string caption, Action<string> callback)
	{
		Dictionary<string, string> form = new Dictionary<string, string>();
		form.Add("caption", caption ?? string.Empty);
		form.Add("image_bytes", (image != null) ? image.Length.ToString() : "0");
		FB.API("me/photos", HttpMethod.POST, delegate(IGraphResult result)
		{
			if (callback != null)
			{
				callback(result.Error);
			}
		}, form);
	}

	public void FacebookStorySharing(string action, string objectType, string url)
	{
		Dictionary<string, string> form = new Dictionary<string, string>();
		form.Add(objectType, url);
		// The action becomes part of the path: action "win" posts to "me/game:win", with
		// objectType as the form key that holds url.
		FB.API("me/game:" + action, HttpMethod.POST, null, form);
	}

	public void FacebookWallPostingPopup(string link, string title, string description, string picture)
	{
		Dictionary<string, string> form = new Dictionary<string, string>();
		form.Add("link", link);
		form.Add("name", title);
		form.Add("description", description);
		form.Add("picture", picture);
		FB.API("me/feed", HttpMethod.POST, null, form);
	}

	public void SubmitNewsfeed(string message)
	{
		Dictionary<string, string> form = new Dictionary<string, string>();
		form.Add("message", message);
		FB.API("me/feed", HttpMethod.POST, null, form);
	}

	public void SubmitScore(eRalletecLeaderboardItemType type, int score)
	{
		Dictionary<string, string> form = new Dictionary<string, string>();
		form.Add("type", type.ToString());
		form.Add("score", score.ToString());
		FB.API("me/scores", HttpMethod.POST, null, form);
	}

	public void GetTicketCount(eTicketType type, Action<int> callback)
	{
		FB.API("me/apprequests", HttpMethod.GET, delegate(IGraphResult result)
		{
			int count = 0;
			// Counts entries in the response's data list whose own "data" field equals the ticket
			// type's enum name. An error or a missing list gives 0.
			if (result.Error == null && result.ResultDictionary.ContainsKey("data"))
			{
				foreach (object request in (List<object>)result.ResultDictionary["data"])
				{
					Dictionary<string, object> data = request as Dictionary<string, object>;
					if (data != null && data.ContainsKey("data") && data["data"].ToString() == type.ToString())
					{
						count++;
					}
				}
			}
			if (callback != null)
			{
				callback(count);
			}
		});
	}

	public void SendRequestToFriends(eTicketType type, List<string> friendIds, Action<int> callback)
	{
		Dictionary<string, string> form = new Dictionary<string, string>();
		form.Add("data", type.ToString());
		// Ids are joined with commas, so the list "1","2" is sent as "1,2". A null list sends an
		// empty recipient string.
		form.Add("to", (friendIds != null) ? string.Join(",", friendIds.ToArray()) : string.Empty);
		FB.API("me/apprequests", HttpMethod.POST, delegate(IGraphResult result)
		{
			if (callback != null)
			{
				// Reports friendIds.Count when the call returns no error and a list was given,
				// otherwise 0.
				callback((result.Error == null && friendIds != null) ? friendIds.Count : 0);
			}
		}, form);
	}
}
