using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Downloads asset bundle files into the cache folder (Application.persistentDataPath), one at a
/// time, prioritized requests before background ones. Enqueue, Contains and Cancel may be called
/// from any thread; the download itself runs in the background (WWW) and request.callback is
/// called on the main thread. Instantiate it on the main thread before use.
/// </summary>
public class AssetBundleQueue : Singleton<AssetBundleQueue>
{
	public class Request
	{
		public int assetId;
		public bool prioritized;
		/// <summary>
		/// A cancelled request is dropped when its turn comes, without its callback.
		/// </summary>
		public bool cancelled;
		public bool isBlockingDownload;
		public string assetURL;
		public string hash;
		/// <summary>
		/// The cache file name: the 32 hash characters followed by the id, no extension.
		/// </summary>
		public string assetName;
		/// <summary>
		/// The game's callbacks waiting for this bundle; AssetBundleManager calls them once it is
		/// loaded.
		/// </summary>
		public List<AssetBundleManager.GetAssetBundleCallback> callbacks = new List<AssetBundleManager.GetAssetBundleCallback>();
		/// <summary>
		/// Called on the main thread when the download ends, with or without an error.
		/// </summary>
		public Action<Response> callback;

		public Request(int assetId, bool prioritized, AssetBundleManager.GetAssetBundleCallback cb)
		{
			this.assetId = assetId;
			this.prioritized = prioritized;
			if (cb != null)
			{
				callbacks.Add(cb);
			}
		}

		/// <summary>
		/// A fresh copy to enqueue again after a failure: same bundle, priority and callbacks.
		/// </summary>
		public Request(Request other)
		{
			assetId = other.assetId;
			prioritized = other.prioritized;
			isBlockingDownload = other.isBlockingDownload;
			callbacks = new List<AssetBundleManager.GetAssetBundleCallback>(other.callbacks);
		}
	}

	public class Response
	{
		public string error;
		/// <summary>
		/// The file name under Application.persistentDataPath.
		/// </summary>
		public string assetBundlePath;
	}

	private readonly List<Request> waiting = new List<Request>();
	private bool downloading;

	public void Enqueue(Request request)
	{
		lock (waiting)
		{
			int index = waiting.Count;
			if (request.prioritized)
			{
				index = waiting.FindIndex(r => !r.prioritized);
				if (index < 0)
				{
					index = waiting.Count;
				}
			}
			waiting.Insert(index, request);
		}
	}

	/// <summary>
	/// True only while the request waits and its download has not started.
	/// </summary>
	public bool Contains(Request request)
	{
		lock (waiting)
		{
			return waiting.Contains(request);
		}
	}

	/// <summary>
	/// Removes a waiting request without calling its callback.
	/// </summary>
	public void Cancel(Request request)
	{
		lock (waiting)
		{
			waiting.Remove(request);
		}
	}

	void Update()
	{
		if (downloading)
		{
			return;
		}
		Request next = null;
		lock (waiting)
		{
			waiting.RemoveAll(r => r.cancelled);
			if (waiting.Count > 0)
			{
				next = waiting[0];
				waiting.RemoveAt(0);
			}
		}
		if (next != null)
		{
			downloading = true;
			StartCoroutine(Download(next));
		}
	}

	/// <summary>
	/// Writes to a temporary file with an extension first, so a partial file is never taken for a
	/// cached bundle.
	/// </summary>
	private IEnumerator Download(Request request)
	{
		WWW download = new WWW(request.assetURL);
		while (!download.isDone)
		{
			yield return null;
		}
		downloading = false;
		Response response = new Response();
		if (download.error != null)
		{
			response.error = "Download of " + request.assetURL + " failed: " + download.error;
		}
		else
		{
			string path = Path.Combine(Application.persistentDataPath, request.assetName);
			File.WriteAllBytes(path + ".download", download.bytes);
			File.Move(path + ".download", path, true);
			response.assetBundlePath = request.assetName;
		}
		if (request.callback != null)
		{
			request.callback(response);
		}
	}
}
