/*
 * Downloads data from a URL and hands the result to success or failure delegates, with a static
 * texture cache and a static pending list shared by all requests. A request built with a user name
 * is keyed: Start answers it from the cache, joins it to a download already running for the same
 * key, or queues it and starts the coroutine "WWWLoadData" on the MonoBehaviour given to
 * SetMonobehaviourRef. When Success or Failure runs on a keyed request, it completes every pending
 * request with that key, and Success also caches a returned texture. Clear resets both static
 * collections.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RG_Async
{
	public class RG_WWWRequest
	{
		public delegate void OnSuccess(object obj);
		public delegate void OnFailure(string error);

		public string url;
		public object refObj;
		/// <summary>
		/// A non-empty value marks a keyed request. It is set to null once the request completes,
		/// so the request no longer matches its key.
		/// </summary>
		private string textureKey = null;

		/// <summary>
		/// Created lazily by AddTexture. DeleteTexture leaves the key with a null value, which
		/// GetTexture then reports as no texture.
		/// </summary>
		private static Dictionary<string, Texture2D> textureList;
		private static List<RG_WWWRequest> pendingRequestList;

		public OnSuccess successDel;
		public OnFailure failureDel;

		private bool bIsCompleted = false;
		private bool bIsSuccess = false;

		public RG_WWWRequest(string url, object refObj, OnSuccess successDel, OnFailure failureDel)
		{
			this.url = url;
			this.refObj = refObj;
			this.successDel = successDel;
			this.failureDel = failureDel;
		}

		/// <summary>
		/// This overload is chosen when the second argument's static type is string. A null
		/// userName becomes an empty key, which makes the request unkeyed.
		/// </summary>
		public RG_WWWRequest(string url, string userName, OnSuccess successDel, OnFailure failureDel)
		{
			this.url = url;
			this.refObj = null;
			this.textureKey = "" + userName;
			this.successDel = successDel;
			this.failureDel = failureDel;
		}

		public static Texture2D GetTexture(string userName)
		{
			if(string.IsNullOrEmpty(userName) == false && textureList != null && textureList.ContainsKey(userName) == true) return textureList[userName];
			return null;
		}

		public static RG_WWWRequest GetMatchingRequest(string userName)
		{
			if(string.IsNullOrEmpty(userName) == false && pendingRequestList != null)
			{
				foreach(RG_WWWRequest request in pendingRequestList)
				{
					if(string.IsNullOrEmpty(request.textureKey) == false && request.textureKey == userName) return request;
				}
			}
			return null;
		}

		/// <summary>
		/// Must be set before Start. Without it no coroutine can start, and a keyed request with no
		/// running match is dropped.
		/// </summary>
		private static MonoBehaviour callingComponent = null;

		public static void SetMonobehaviourRef(MonoBehaviour refMono)
		{
			callingComponent = refMono;
		}

		public static void DeleteTexture(string key)
		{
			// The texture is destroyed and its slot set to null, but the key itself is kept.
			if(textureList != null && string.IsNullOrEmpty(key) == false && textureList.ContainsKey(key) == true && textureList[key] != null)
			{
				GameObject.Destroy(textureList[key]);
				textureList[key] = null;
			}
		}

		public static void AddTexture(Texture2D texture, string key)
		{
			if(string.IsNullOrEmpty(key) == false && texture != null)
			{
				RG_ExternDeclarations.NativeLog(RG_AsyncMultiplayer.log_prefix + "AddTexture " + key, RG_ExternDeclarations.LogType.Normal);
				if(textureList == null) textureList = new Dictionary<string, Texture2D>();
				if(textureList.ContainsKey(key) == true)
				{
					textureList[key] = texture;
				}
				else
				{
					textureList.Add(key, texture);
				}
			}
		}

		private static void AddPendingRequest(RG_WWWRequest request)
		{
			if(request != null && string.IsNullOrEmpty(request.textureKey) == false)
			{
				if(pendingRequestList == null) pendingRequestList = new List<RG_WWWRequest>();
				pendingRequestList.Add(request);
			}
		}

		public void Success(object loaded)
		{
			if(string.IsNullOrEmpty(this.textureKey) == false)
			{
				// Only a Texture2D is cached. Other results still reach the callbacks without
				// being stored.
				if(loaded.GetType() == typeof(Texture2D))  AddTexture((Texture2D)loaded, this.textureKey);
				if(pendingRequestList != null)
				{
					int count = pendingRequestList.Count;
					// Walks backwards so RemoveAt does not shift entries not yet visited. With
					// three pending requests for "bob", indexes 2, 1 and 0 each get successDel and
					// the list ends empty for that key.
					for(int i = count - 1; i > -1; --i)
					{
						RG_WWWRequest request = pendingRequestList[i];
						if(string.IsNullOrEmpty(request.textureKey) == false && request.textureKey == this.textureKey)
						{
							request.bIsCompleted = true;
							request.bIsSuccess = true;
							if(request.successDel != null)  request.successDel(loaded);
							request.textureKey = null;
							pendingRequestList.RemoveAt(i);
						}
					}
				}
			}
			else
			{
				this.bIsCompleted = true;
				this.bIsSuccess = true;
				if(successDel != null)  successDel(loaded);
				this.textureKey = null;
			}
		}

		/// <summary>
		/// Completes the same set of requests as Success but caches nothing, so a later Start for
		/// the key downloads again.
		/// </summary>
		public void Failure(string error)
		{
			if(string.IsNullOrEmpty(this.textureKey) == false)
			{
				if(pendingRequestList != null)
				{
					int count = pendingRequestList.Count;
					for(int i = count - 1; i > -1; --i)
					{
						RG_WWWRequest request = pendingRequestList[i];
						if(string.IsNullOrEmpty(request.textureKey) == false && request.textureKey == this.textureKey)
						{
							request.bIsCompleted = true;
							request.bIsSuccess = false;
							if(request.failureDel != null)  request.failureDel(error);
							request.textureKey = null;
							pendingRequestList.RemoveAt(i);
						}
					}
				}
			}
			else
			{
				this.bIsCompleted = true;
				this.bIsSuccess = false;
				if(failureDel != null)  failureDel(error);
				this.textureKey = null;
			}
		}

		/// <summary>
		/// For a keyed request, a cached texture is returned at once through successDel. Otherwise
		/// the request joins the pending list when a download for its key runs or can start, and
		/// only the first request for a key starts the coroutine; the others wait for that result.
		/// </summary>
		public void Start()
		{
			if(string.IsNullOrEmpty(this.textureKey) == false)
			{
				Texture2D tex = GetTexture(this.textureKey);
				if(tex != null)
				{
					if(successDel != null)  successDel(tex);
					this.textureKey = null;
					return;
				}
				
				RG_WWWRequest matchingRequest = GetMatchingRequest(this.textureKey);
				// With no download running and no way to start one, the request is neither queued
				// nor answered.
				if(matchingRequest == null && (callingComponent == null || string.IsNullOrEmpty(this.url) == true))  return;
				AddPendingRequest(this);
				// Another request with this key already leads the download, so this one only waits
				// in the pending list for that result.
				if(matchingRequest != null)  return;
			}

			// Unkeyed requests skip the pending list and always start their own coroutine.
			// WWWLoadData must be a coroutine defined on callingComponent, because StartCoroutine
			// finds it by name.
			if(callingComponent != null && string.IsNullOrEmpty(this.url) == false)
			{
				callingComponent.StartCoroutine("WWWLoadData", this);
			}
		}

		~RG_WWWRequest()
		{
			this.successDel = null;
			this.failureDel = null;
			this.textureKey = null;
		}

		/// <summary>
		/// Drops the cached textures without destroying them. Requests removed from the pending
		/// list here get no callback from a later Success or Failure on their key.
		/// </summary>
		public static void Clear()
		{
			if(textureList != null)
			{
				textureList.Clear();
				textureList = null;
			}
			if(pendingRequestList != null)
			{
				pendingRequestList.Clear();
				pendingRequestList = null;
			}
		}
	}
}
