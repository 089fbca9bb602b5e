/*
 * Keeps Unity asset bundles for the data model's entries on disk under
 * Application.persistentDataPath, each file named by platform hash plus id, and keeps opened
 * bundles in memory in loadedBundles. StartDownloads hooks network changes so that on a local area
 * network every missing file is queued at low priority through AssetBundleQueue, while on other
 * networks queued unprioritized requests are cancelled. GetAssetBundle answers from memory, else
 * opens a file already on disk, else joins or prioritizes a pending download; Load opens the file,
 * caches it and fires every waiting callback. downloadingBundles, keyed by CreateAssetKey, records
 * pending requests, and DownloadingDone removes each entry when its download ends. The Debug
 * methods and Test coroutines exercise caching, stale file removal and network switching.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using ThriftDataModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;

public class AssetBundleManager : Singleton<AssetBundleManager>
{
	/// <summary>
	/// Read once, when the class is initialized; every disk lookup, delete and rename in this class
	/// combines paths against it.
	/// </summary>
	static string persistentDataPath = Application.persistentDataPath;
	
	/// <summary>
	/// Pairs an opened Unity bundle with the data model entry it came from, so the entry's hash and
	/// id stay available to compare and to rebuild its key.
	/// </summary>
	class LoadedBundle
	{
		public AssetBundleDataModel m;
		public AssetBundle ab;
	}
	
	/// <summary>
	/// Keeps loaded bundles in insertion order and keyed by data model id, dropping the oldest at
	/// index 0 whenever Count exceeds MaxSize; ClearLoadedBundles(true) keeps only the bundles
	/// still in here.
	/// </summary>
	class AssetBundleKeyedCollection : KeyedCollection<int, LoadedBundle>
	{
		/// <summary>
		/// Starts at 0, so until something raises MaxSize, Load removes each bundle right after
		/// adding it and the collection stays empty.
		/// </summary>
		private int _maxSize = 0;
		
		public int MaxSize
		{
			get { return this._maxSize; }
			// Lowering the limit trims at once, oldest first: with 7 items and a new value of 5,
			// indexes 0 and 1 go and the 5 newest remain.
			set
			{
				this._maxSize = value;
				
				while (Count > this._maxSize)
				{
					RemoveAt(0);
				}
			}
		}
		
		protected override int GetKeyForItem(LoadedBundle loadedBundle)
		{
			return loadedBundle.m.Id;
		}
		
		/// <summary>
		/// Add throws ArgumentException if a bundle with the same id is already present, which is
		/// why callers first remove the old entry through Unload or Clear.
		/// </summary>
		public void Load(LoadedBundle bundle)
		{
			this.Add(bundle);
			while (Count > MaxSize)
			{
				RemoveAt(0);
			}
		}
		
		public void Unload(LoadedBundle bundle)
		{
			Remove(bundle);
		}
	}

	/// <summary>
	/// Maps CreateAssetKey strings to bundles that are open in memory; it answers cache hits in
	/// GetAssetBundleCoroutine and Load.
	/// </summary>
	IDictionary<string, LoadedBundle> loadedBundles = new Dictionary<string, LoadedBundle>();
	/// <summary>
	/// Pending download requests by asset key. It is locked when entries are added or removed, and
	/// GetAssetBundleCoroutine checks it to decide whether to join a download or start one.
	/// </summary>
	IDictionary<string, AssetBundleQueue.Request> downloadingBundles = new Dictionary<string, AssetBundleQueue.Request>();
	AssetBundleKeyedCollection orderedBundles = new AssetBundleKeyedCollection();
	/// <summary>
	/// Scratch list for ClearLoadedBundles, so entries can be removed from loadedBundles after
	/// enumerating it, not while enumerating it.
	/// </summary>
	ArrayList tempArray = new ArrayList();

	/// <summary>
	/// While true, each GetAssetBundleCoroutine waits a frame at a time before touching any cache.
	/// </summary>
	public bool blocked;
	bool allAssetsDownloaded;
	bool started;
	
	/// <summary>
	/// Set when the manager is constructed, so the DataModelManager must already hold a data model
	/// with its Config by then; DownloadAssetBundle builds every URL from it.
	/// </summary>
	public string dataModelAssetUrl = Singleton<DataModelManager>.Instance.DataModel.Config.AssetBundleUrl;
	public SkinnedMeshRenderer skinnedMeshRendererFix { get; set; }
	
	/// <summary>
	/// For example id 42 gives "AssetId_42"; the same key is used in loadedBundles and
	/// downloadingBundles.
	/// </summary>
	string CreateAssetKey(int id)
	{
		return "AssetId_" + id;
	}
	
	public void Init()
	{
		LogDebug("Init");
	}
	
	/// <summary>
	/// Runs only once: the started flag makes later calls return. It subscribes before the first
	/// attempt so that later network changes retry, and removes stale files in the same pass.
	/// </summary>
	public void StartDownloads()
	{
		LogDebug("StartDownloads");
		if (started) {
			return;
		}
		started = true;
		allAssetsDownloaded = false;

		Singleton<NetworkStatus>.Instance.NetworkStatusChanged += TryDownloadMissingAssetBundles;
		TryDownloadMissingAssetBundles();
		RemoveUnreferencedBundles();
	}

	/// <summary>
	/// Only requests still inside the AssetBundleQueue and not prioritized are cancelled and
	/// forgotten; prioritized requests and requests no longer in the queue stay in
	/// downloadingBundles so their callbacks can still be delivered.
	/// </summary>
	void CancelLowPriorityDownloads()
	{
		LogDebug("CancelLowPriorityDownloads");
		lock (this.downloadingBundles)
		{
			List<string> removeKeys = new List<string>();
			foreach (KeyValuePair<string,AssetBundleQueue.Request> kv in downloadingBundles)
			{
				if (Singleton<AssetBundleQueue>.Instance.Contains(kv.Value) && kv.Value.prioritized == false)
				{
					LogDebug("cancelling {0}", kv.Key);
					Singleton<AssetBundleQueue>.Instance.Cancel(kv.Value);
					removeKeys.Add(kv.Key);
				}
				else
				{
					LogDebug("ABM.CancelLowPriorityDownloads skipping {0}", kv.Key);
				}
			}
			foreach (string removeKey in removeKeys)
			{
				downloadingBundles.Remove(removeKey);
			}
		}
	}

	/// <summary>
	/// Called at start and on every network change. Downloads only run on a local area network; on
	/// any other reachability, queued background downloads are cancelled so they do not run over
	/// other connections.
	/// </summary>
	void TryDownloadMissingAssetBundles()
	{
		LogDebug("ABM.TryDownloadMissingAssetBundles network:{0}", Singleton<NetworkStatus>.Instance.Reachability);

		if (started == false)
		{
			LogDebug("ABM.TryDownloadMissingAssetBundles downloads not started, doing nothing.");
			return;
		}
		
		if (this.allAssetsDownloaded)
		{
			LogDebug("ABM.TryDownloadMissingAssetBundles all assets downloaded, doing nothing.");
			return;
		}
		
		if (Singleton<NetworkStatus>.Instance.Reachability == NetworkReachability.ReachableViaLocalAreaNetwork)
		{
			DownloadMissingAssetBundles();
		}
		else
		{
			CancelLowPriorityDownloads();
		}
	}

	/// <summary>
	/// When a bundle's platform hash changed, it is unloaded first; pending downloads for every
	/// entry are cancelled. Then every remaining bundle is unloaded too and all three caches are
	/// emptied, so the next request reads files for the new data model. Unload(false) releases the
	/// bundle but leaves objects already loaded from it alive.
	/// </summary>
	void DataModelUpdated()
	{
		LogDebug("DataModelUpdated");
		allAssetsDownloaded = false;
		foreach (AssetBundleDataModel assetBundleDM in Singleton<DataModelManager>.Instance.DataModel.AssetBundlesDM.Values)
		{
			string assetKey = CreateAssetKey(assetBundleDM.Id);
			LoadedBundle loadedBundle = loadedBundles.ContainsKey(assetKey) ? loadedBundles[assetKey] : null;
			if (loadedBundle != null && PlatformHash(loadedBundle.m) != PlatformHash(assetBundleDM))
			{
				LogDebug("AssetBundle needs to be unloaded. Id: " + assetBundleDM.Id);
				loadedBundle.ab.Unload(false);
				loadedBundles.Remove(assetKey);
				orderedBundles.Unload(loadedBundle);
			}
			if (downloadingBundles.ContainsKey(assetKey))
			{
				Singleton<AssetBundleQueue>.Instance.Cancel(downloadingBundles[assetKey]);
				downloadingBundles.Remove(assetKey);
			}
		}

		foreach (LoadedBundle b in loadedBundles.Values) {
		    b.ab.Unload(false);
		}
	  
		loadedBundles.Clear();
		orderedBundles.Clear();
		downloadingBundles.Clear();
		RemoveUnreferencedBundles();
		TryDownloadMissingAssetBundles();
	}

	/// <summary>
	/// A file is deleted when its name parses as hash plus id but the id is gone from the data
	/// model, or when its hash no longer matches the entry's current platform hash. Files with an
	/// extension or shorter than 33 characters are skipped.
	/// </summary>
	void RemoveUnreferencedBundles()
	{
		WorkQueue.Do(delegate {
			LogDebug("RemoveUnreferencedBundles");
			Dictionary<int, AssetBundleDataModel> bundlesDM = Singleton<DataModelManager>.Instance.DataModel.AssetBundlesDM;
			string[] filenames = Directory.GetFiles(persistentDataPath);
			foreach (string filename in filenames)
			{
				String filenameNoPath = Path.GetFileName(filename);
				if (Path.HasExtension(filenameNoPath) || filenameNoPath.Length < 33)
				{
					continue;
				}
				
				String hash;
				int bundleId;
				if (ParseBundleFilename(filenameNoPath, out hash, out bundleId))
				{
					LogDebug("ABM.RemoveUnreferencedBundles searching for path:{0} bundleId:{1}", filenameNoPath, bundleId);
					// Delete if asset bundle's filename is different than what we expect
					// or is not listed as an asset bundle.
					AssetBundleDataModel assetBundle;
					
					if (!bundlesDM.TryGetValue(bundleId, out assetBundle))
					{
						LogDebug("ABM.RemoveUnreferencedBundles bundle does not exist in dm, removing path:{0} bundleId:{1}", filenameNoPath, bundleId);
						File.Delete(filename);
					}
					else if (PlatformHash(assetBundle) != hash)
					{
						LogDebug("ABM.RemoveUnreferencedBundles hash different, removing path:{0} bundleId:{1}", filenameNoPath, bundleId);
						File.Delete(filename);
					}
				}
			}
		});
	}
	
	/// <summary>
	/// Entries are sorted by ascending Priority, so a bundle with Priority 1 is queued before one
	/// with Priority 5. Only files missing from disk and not already pending get a request.
	/// </summary>
	void DownloadMissingAssetBundles()
	{
		LogDebug("DownloadMissingAssetBundles");
		WorkQueue.Do(delegate {
			List<AssetBundleDataModel> sortedBundles = new List<AssetBundleDataModel>(Singleton<DataModelManager>.Instance.DataModel.AssetBundlesDM.Values);
			sortedBundles.Sort((AssetBundleDataModel x, AssetBundleDataModel y) => x.Priority - y.Priority);
			LogDebug("DownloadMissingAssetBundles.Multi: Going to check: {0} assets.", sortedBundles.Count);
			foreach (AssetBundleDataModel assetBundleDM in sortedBundles)
			{
				int assetBundleId = assetBundleDM.Id;
				string filename = AssetBundleFileName(PlatformHash(assetBundleDM), assetBundleDM.Id);
				string assetPath = Path.Combine(persistentDataPath, filename);
				if (!File.Exists(assetPath))
				{
					lock (this.downloadingBundles)
					{
						string assetKey = CreateAssetKey(assetBundleId);
						if (!this.downloadingBundles.ContainsKey(assetKey))
						{
							// Background requests are not prioritized and carry a callback that
							// does nothing.
							AssetBundleQueue.Request request = new AssetBundleQueue.Request(assetBundleId, false, (GetAssetBundleCallback)
							delegate(string error, AssetBundle ab, AssetBundleDataModel m) {} );
							this.downloadingBundles.Add(assetKey, request);
							LogDebug("ABM.DownloadMissingAssetBundles Adding asset id: {0} to be downloaded in background.", assetBundleId);
							// Enqueue the bundle URLs.
							DownloadAssetBundle(request, (error, cbRequest, m, bundlePath) => {
								if (error == null)
								{
									// Load is called only when the callbacks list holds more than
									// one entry, as it does after GetAssetBundleCoroutine appended
									// a waiting caller to this request; otherwise the file stays
									// on disk until requested.
									if (cbRequest.callbacks.Count > 1)
									{
										// at the moment, we dont call the callback when background downloading. go figure
										Load(assetKey, m, bundlePath, cbRequest.callbacks);
									}
								}
							});
						}
					}
				}
			}
			
			// True only when no file was missing and no request was still pending; after that,
			// TryDownloadMissingAssetBundles does nothing until DataModelUpdated or
			// DebugClearBundleCache resets the flag.
			if (this.downloadingBundles.Count == 0)
			{
				LogDebug("ABM.DownloadMissingAssetBundles all asset bundles downloaded.");
				allAssetsDownloaded = true;
			}
		});
	}	
	
	/// <summary>
	/// Checks memory only: a bundle whose file is on disk but which has not been opened returns
	/// false.
	/// </summary>
	public bool IsAssetBundleDownloaded(int bundleId)
	{
		var assetKey = CreateAssetKey(bundleId);
		if (loadedBundles.ContainsKey(assetKey))
		{
			return true;
		}
		return false;
	}
	
	public delegate void GetAssetBundleCallback(string error, AssetBundle assetBundle, AssetBundleDataModel dm);
	public void GetAssetBundle(int id, GetAssetBundleCallback cb)
	{
		Debug.Log("Specific asset bundle: " + id + " requested by client");
		StartCoroutine(GetAssetBundleCoroutine(id, false, cb));
	}
	
	/// <summary>
	/// Work runs in three stages: wait while blocked, answer from the memory cache, then a
	/// WorkQueue job finds the entry and its file. The job returns an error string, a {filename,
	/// data model} pair to load, or null, meaning a download is needed; the second delegate
	/// receives that value as response.retVal.
	/// </summary>
	private IEnumerator GetAssetBundleCoroutine(int id, bool isBlocking, GetAssetBundleCallback cb)
	{
		var assetKey = CreateAssetKey(id);
		
		while (this.blocked)
		{
			yield return 0;
		}

		// check in memory cache
		if (loadedBundles.ContainsKey(assetKey))
		{
			LogDebug("Retrieving asset from memory cache. Id: " + id);
			LoadedBundle loadedBundle = loadedBundles[assetKey];
			cb(null, loadedBundle.ab, loadedBundle.m);
			yield break;
		}
		
		WorkQueue.Do( 
			delegate {
				// check for correct asset
				AssetBundleDataModel assetBundleDM;
				if (!Singleton<DataModelManager>.Instance.DataModel.AssetBundlesDM.TryGetValue(id, out assetBundleDM))
				{
					return "AssetBundle not found, id: "  + id;
				}
				else
				{
					string filename = AssetBundleFileName(PlatformHash(assetBundleDM), assetBundleDM.Id);
					string temp = Path.Combine(persistentDataPath, filename);
					
					// Check if a downloaded version exists but we haven't loaded it yet.
					if (File.Exists(temp) && !downloadingBundles.ContainsKey(assetKey))
					{
						return new object[] { filename, assetBundleDM };
					}
				}

				return null;
			},
			delegate(WorkQueue.Response response) {
				if (response.retVal != null && response.retVal is string)
				{
					cb(response.retVal as string, null, null);
				}
				else
				{
					object[] objArray = response.retVal as object[];
					if (objArray != null)
					{
						Debug.Log("Trying to load asset bundle from Output: " + objArray.ToNiceString());
						Load(assetKey, objArray[1] as AssetBundleDataModel, objArray[0] as string, new object[] { cb });
					}
					else
					{
						lock (this.downloadingBundles)
						{
							AssetBundleQueue.Request request = null;
							if (this.downloadingBundles.ContainsKey(assetKey))
							{
								LogDebug("ABM.DownloadMissingAssetBundles asset bundle already on the downloading set. Id: " + id);
								AssetBundleQueue.Request tmpReq = this.downloadingBundles[assetKey];
								// A background request still waiting in the queue is marked
								// cancelled and replaced by a prioritized one that keeps the same
								// callbacks list with this caller first. If it is already
								// prioritized or has left the queue, the caller is just appended.
								if (!tmpReq.prioritized && Singleton<AssetBundleQueue>.Instance.Contains(tmpReq))
								{
									LogDebug("ABM.DownloadMissingAssetBundles asset bundle will be prioritized. Id: " + id);
									tmpReq.cancelled = true;
									request = new AssetBundleQueue.Request(id, true, null);
									request.callbacks = tmpReq.callbacks;
									request.callbacks.Insert(0, cb);
									this.downloadingBundles[assetKey] = request;
								}
								else
								{
									LogDebug("ABM.DownloadMissingAssetBundles adding callback to callbacks list. Id: " + id);
									tmpReq.callbacks.Add(cb);
								}
							}
							else
							{
								LogDebug("ABM.DownloadMissingAssetBundles asset bundle not present on the downloading set. Id: " + id);
								request = new AssetBundleQueue.Request(id, true, cb);
								this.downloadingBundles.Add(assetKey, request);
							}
							
							if (request != null)
							{
								// Retrieving asset from remote server.
								LogDebug("ABM.DownloadMissingAssetBundles retrieving asset from remote server. Id: " + id);
								// Only PreloadAssetBundles passes true here. After a failed
								// download, DownloadAssetBundle queues a copy of a blocking
								// request and tries again.
								request.isBlockingDownload = isBlocking;
								DownloadAssetBundle(request, (error, cbRequest, m, assetPath) => {
									if (error != null)
									{
										foreach (GetAssetBundleCallback waitingCb in cbRequest.callbacks)
										{
											waitingCb(error, null, null);
										}
									}
									else
									{
										Load(assetKey, m, assetPath, cbRequest.callbacks);
									}
								});
							}
						}
					}
				}
			}
		);
	}

	/// <summary>
	/// With true, bundles still in orderedBundles, the most recently loaded up to MaxSize, stay
	/// open and all others are unloaded; with false everything is unloaded and both collections are
	/// emptied.
	/// </summary>
	public void ClearLoadedBundles(bool keepMostRecentlyUsedBundles)
	{
		lock (this.loadedBundles)
		{
			if (keepMostRecentlyUsedBundles)
			{
				this.tempArray.Clear();
				foreach (var bundle in this.loadedBundles.Values)
				{
					if (this.orderedBundles.Contains(bundle) == false)
					{
						bundle.ab.Unload(false);
						this.tempArray.Add(bundle);
					}
				}
				foreach (LoadedBundle bundle in this.tempArray)
				{
					this.loadedBundles.Remove(CreateAssetKey(bundle.m.Id));
				}
			}
			else
			{
				foreach (LoadedBundle bundle in this.loadedBundles.Values)
				{
					bundle.ab.Unload(false);
				}
				this.loadedBundles.Clear();
				this.orderedBundles.Clear();
			}
		}
	}
	
	/// <summary>
	/// Used both for files found on disk and for finished downloads. If another path already opened
	/// the same key, the cached bundle is handed to the callbacks, so a bundle is not opened twice.
	/// </summary>
	private void Load(string assetKey, AssetBundleDataModel assetBundleDM, string assetPath, IList callbacks)
	{
		if (loadedBundles.ContainsKey(assetKey))
		{
			// Retrieving asset from memory cache.
			LogDebug("Retrieving asset from memory cache. Id: " + assetBundleDM.Id);
			var bundle = loadedBundles[assetKey];
			foreach (GetAssetBundleCallback cb in callbacks)
			{
				cb(null, bundle.ab, bundle.m);
			}
		}
		else
		{
			CheckForTooManyLoadedBundles();
			
			// When assetPath is already rooted, Path.Combine returns it unchanged, so both a bare
			// filename and a full path reach the same file.
			String fullpath = Path.Combine(persistentDataPath, assetPath);
			LogDebug("ABM.Load check1 id:{0} exists:{1}", assetBundleDM.Id, File.Exists(fullpath));
			Debug.Log(String.Format("Full path is {0} " , fullpath));
			var assetBundle = AssetBundle.CreateFromFile(fullpath);
			// A file that fails to open is deleted in the background, and each waiting callback is
			// sent back through GetAssetBundle. The log message depends on whether the file was
			// still present.
			if (assetBundle == null)
			{
				bool removed = File.Exists(fullpath);
				RemoveFromDiskCacheAsync(assetBundleDM.Id, assetPath);
				foreach (GetAssetBundleCallback cb in callbacks)
				{
					if (removed)
					{
						Log.Warning("AssetBundle id: {0} couldn't be loaded by the system. Uknown error. Path: {1}", assetBundleDM.Id, fullpath);
					}
					else
					{
						Log.Warning("AssetBundle id: {0} was deleted from the file system, trying downloading it. Path: {1}", assetBundleDM.Id, fullpath);
					}
					GetAssetBundle(assetBundleDM.Id, cb);
				}
			}
			else
			{
				LoadedBundle bundle = new LoadedBundle { ab = assetBundle, m = assetBundleDM };
				loadedBundles.Add(assetKey, bundle);
				// Recorded in orderedBundles too, so ClearLoadedBundles(true) can tell recent
				// bundles from older ones.
				orderedBundles.Load(bundle);

				foreach (GetAssetBundleCallback cb in callbacks)
				{
					Debug.Log("Asset bundle Callback");
					if(cb != null && cb is GetAssetBundleCallback){
						cb(null, assetBundle, assetBundleDM);
					}else{
						Debug.Log("callback either null or not a valid type");
					}
				}
			}
		}
	}

	/// <summary>
	/// Runs as a WorkQueue job; a failed delete is logged rather than thrown.
	/// </summary>
	private void RemoveFromDiskCacheAsync(int id, string assetPath)
	{
		WorkQueue.Do(delegate {
			try
			{
				LogDebug("ABM.RemoveFromDiskCacheAsync removing asset {0}:{1}", id, assetPath);
				String fullpath = Path.Combine(persistentDataPath, assetPath);
				File.Delete(fullpath);
			}
			catch (Exception ex)
			{
				Log.Error("Couldn't delete assetBundle id: {0} at path: {1}. Error: {2}", id, assetPath, ex.ToString());
			}
		});
	}
	
	/// <summary>
	/// Called on every outcome of DownloadAssetBundle, success or error, so the key is free for a
	/// new request.
	/// </summary>
	private void DownloadingDone(int assetId)
	{
		LogDebug("ABM.DownloadingDone assetId:{0}", assetId);
		lock (this.downloadingBundles)
		{
			this.downloadingBundles.Remove(CreateAssetKey(assetId));
		}
	}

	/**
	 * Is any single asset being downloaded?
	 */
	public bool DownloadingIsInProgress()
	{
		return this.downloadingBundles.Count > 0;
	}
	
	/// <summary>
	/// Every name, URL and comparison in this class uses the Android hash.
	/// </summary>
	string PlatformHash(AssetBundleDataModel assetBundleDM)
	{
		return assetBundleDM.AndroidHash;
	}
	
	string PlatformName()
	{
		return "Android";
	}
	
	delegate void DownloadAssetBundleCallback(string error, AssetBundleQueue.Request abRequest, AssetBundleDataModel m, string assetPath);
	
	/// <summary>
	/// Resolves the request's entry and fills in its URL, hash and name. The hash plus id form
	/// matches AssetBundleFileName: hash h and id 7 give name "h7" and URL dataModelAssetUrl +
	/// "/h7". Unknown ids or a null hash fail at once through cb.
	/// </summary>
	void DownloadAssetBundle(AssetBundleQueue.Request abRequest, DownloadAssetBundleCallback cb)
	{
		foreach(KeyValuePair<int, AssetBundleDataModel> x in Singleton <DataModelManager>.Instance.DataModel.AssetBundlesDM)
		{
			Debug.Log(string.Format("ABDM DEBUG: {0} - {1}", x.Key, x.Value));
		}
		// check for correct asset
		AssetBundleDataModel assetBundleDM;
		if (!Singleton<DataModelManager>.Instance.DataModel.AssetBundlesDM.TryGetValue(abRequest.assetId, out assetBundleDM))
		{
			Debug.LogError("AssetBundle not found, id: " + abRequest.assetId);
			DownloadingDone(abRequest.assetId);
			cb("AssetBundle not found, id: " + abRequest.assetId, abRequest, null, null);
			return;
		}
		string platformHash = PlatformHash(assetBundleDM);
		if (platformHash == null)
		{
			DownloadingDone(abRequest.assetId);
			cb("Platform not known!: " + Application.platform.ToString(), abRequest, null, null);
			return;
		}
		abRequest.assetURL = dataModelAssetUrl + "/" + platformHash + assetBundleDM.Id;
		abRequest.hash = platformHash;
		abRequest.assetName = platformHash + assetBundleDM.Id;
		LogDebug("ABM.DownloadAssetBundle assetBundle id: {0} enqueued for download from: {1}", assetBundleDM.Id, abRequest.assetURL);

		// Every outcome clears the pending entry before cb runs. On error, a blocking request is
		// then enqueued again as a copy, so callers waiting on it may hear an error before a later
		// success.
		abRequest.callback = delegate (AssetBundleQueue.Response abResponse) {
			if (abResponse.error != null)
			{
				DownloadingDone(abRequest.assetId);
				cb(abResponse.error, abRequest, null, null);

				if (abRequest.isBlockingDownload)
				{
					Debug.LogWarning("Enqueue a duplicate request");
					AssetBundleQueue.Request duplicateRequest = new AssetBundleQueue.Request (abRequest);
					DownloadAssetBundle(duplicateRequest, cb);
				}
			}
			else
			{
				DownloadingDone(abRequest.assetId);

				LogDebug("ABM.DownloadAssetBundle assetBundle id: {0}, downloaded successfully to path:{1}", assetBundleDM.Id, abResponse.assetBundlePath);

				cb(null, abRequest, assetBundleDM, abResponse.assetBundlePath);
			}
		};
		Singleton<AssetBundleQueue>.Instance.Enqueue(abRequest);
	}
	
	static int loadingCounter = 0;
	
	/// <summary>
	/// Each GetAssetBundleCoroutine finishes once its work is scheduled, so the yield per id waits
	/// only for that, not for the bundle itself; the counter loop below is what waits for answers.
	/// </summary>
	public System.Collections.IEnumerator PreloadAssetBundles(int[] ids, bool isBlocking)
	{
		// loadingCounter is static and reset on every call, so overlapping preloads share and
		// corrupt the count. In blocking mode, the loop below waits until every id has answered
		// once, with its bundle or an error; a retried download's later answer is not counted again.
		loadingCounter = 0;
		for (int i = 0; i < ids.Length; i++)
		{
			bool answered = false;
			yield return StartCoroutine(GetAssetBundleCoroutine(ids[i], isBlocking, delegate(string err, AssetBundle ab, AssetBundleDataModel m) {
				if (err != null)
				{
					Debug.LogWarning("Callback returned with an error: " + err);
				}
				if (!answered)
				{
					answered = true;
					loadingCounter++;
				}
			}));
		}
		
		if (isBlocking)
		{
			while (loadingCounter < ids.Length)
			{
				yield return 0;
			}
		}
	}

	void CheckForTooManyLoadedBundles()
	{
		if (Singleton<DataModelManager>.Instance.DataModel == null)
		{
			return;
		}
	}

	/// <summary>
	/// Deletes every extensionless file of 33 or more characters in the folder, without checking
	/// that its name parses as a bundle, and clears the flag so the next network check downloads
	/// again.
	/// </summary>
	public void DebugClearBundleCache()
	{
		ClearLoadedBundles(false);

		String[] filenames = Directory.GetFiles(persistentDataPath);
		foreach (string filename in filenames)
		{
			String filenameNoPath = Path.GetFileName(filename);
			if (Path.HasExtension(filenameNoPath) || filenameNoPath.Length < 33)
			{
				continue;
			}

			LogDebug("ADB.DebugClearBundleCache deleting {0}", filename);
			File.Delete(filename);
			
		}
		allAssetsDownloaded = false;
	}

	/// <summary>
	/// Renames each bundle file to a 32-character hash of X plus the same id, so
	/// ParseBundleFilename still accepts it but RemoveUnreferencedBundles finds a hash differing
	/// from the data model's and deletes it. File.Move throws if the target exists, hence the
	/// check.
	/// </summary>
	public void DebugUpdateBundleFilenameHash()
	{
		ClearLoadedBundles(false);

		WorkQueue.Do(delegate {
			LogDebug("ADB.DebugUpdateBundleFilenameHash");
			foreach (AssetBundleDataModel assetBundleDM in Singleton<DataModelManager>.Instance.DataModel.AssetBundlesDM.Values)
			{
				string filename = AssetBundleFileName(PlatformHash(assetBundleDM), assetBundleDM.Id);
				string filenameWrongHash = "XXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXX" + assetBundleDM.Id;
				String fullpath = Path.Combine(persistentDataPath, filename);
				String fullpathWrongHash = Path.Combine(persistentDataPath, filenameWrongHash);
				if (File.Exists(fullpath) && !File.Exists(fullpathWrongHash))
				{
					LogDebug("ADB.DebugUpdateBundleFilenameHash moving file {0} to {1}", fullpath, fullpathWrongHash);
					File.Move(fullpath, fullpathWrongHash);
				}
			}
		});
	}
	
	public void DebugOnDataModelChanged()
	{
		DataModelUpdated();
	}

	/**
	 * Returns true if filename matches the bundle filename format.
	 * Outputs the bundle's hash and bundleId.
	 * Outputs are not valid if result is false.
	 */
	static bool ParseBundleFilename(String filename, out String hash, out int bundleId)
	{
		hash = String.Empty;
		bundleId = -1;
		if (filename.Length < 33)
		{
			return false;
		}
		

		if (!int.TryParse(filename.Substring(32), out bundleId))
		{
			return false;
		}
		hash = filename.Substring(0, 32);
		return true;
	}

	/**
	 * Returns the bundle's filename for the supplied hash and id.
	 */
	static String AssetBundleFileName(String hash, int bundleId)
	{
		return hash + bundleId.ToString();
	}

	public static void LogDebug(String message, params object[] args)
	{
		Debug.Log(String.Format(message, args));
	}

	/// <summary>
	/// Status reports progress, Error marks a failed test and stops RunTestsAsync, and Success is
	/// sent once after every test passed.
	/// </summary>
	public enum TestStatus
	{
		Success,
		Error,
		Status
	}

	public delegate void TestCallback(TestStatus status, String message);

	/// <summary>
	/// Uses a stub provider to switch between carrier and local area network. It expects downloads
	/// to stop off the local network, to start within 20 seconds after switching to it, and to stop
	/// again when switched back. It always removes the provider before returning.
	/// </summary>
	IEnumerator TestReachability(TestCallback callback)
	{
		callback(TestStatus.Status, "TestReachability start.");

		ClearLoadedBundles(false);
		TestProvider netTester = new TestProvider();
		netTester.Reachability = NetworkReachability.ReachableViaCarrierDataNetwork;
		Singleton<NetworkStatus>.Instance.SetProvider(netTester);

		while (DownloadingIsInProgress())
		{
			yield return new WaitForSeconds(0.5f);
		}

		callback(TestStatus.Status, "Deleting all asset bundles from file system.");
		String[] filenames = Directory.GetFiles(persistentDataPath);
		foreach (string path in filenames)
		{
			String filenameNoPath = Path.GetFileName(path);
			if (Path.HasExtension(filenameNoPath) || filenameNoPath.Length < 33)
			{
				continue;
			}
			callback(TestStatus.Status, "Deleting " + path);
			File.Delete(path);
		}

		while (DownloadingIsInProgress())
		{
			yield return new WaitForSeconds(0.5f);
		}

		netTester.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		float waitUntil = Time.time + 20.0f;
		while (!DownloadingIsInProgress())
		{
			yield return new WaitForSeconds(1.5f);
			callback(TestStatus.Status, "Waiting for download to start.");
			if (Time.time > waitUntil)
			{
				Singleton<NetworkStatus>.Instance.UnsetProvider(netTester);
				callback(TestStatus.Error, "Timed-out, expected assets to start downloading");
				yield break;
			}
		}

		netTester.Reachability = NetworkReachability.ReachableViaCarrierDataNetwork;
		while (DownloadingIsInProgress())
		{
			yield return new WaitForSeconds(0.5f);
		}
		Singleton<NetworkStatus>.Instance.UnsetProvider(netTester);
		callback(TestStatus.Status, "TestReachability complete.");
	}

	/// <summary>
	/// Reports whatever Reachability was last assigned, letting the tests change the network state
	/// seen by NetworkStatus.
	/// </summary>
	class TestProvider : INetworkStatusProvider
	{
		public NetworkReachability Reachability;
		public NetworkReachability GetReachability()
		{
			return Reachability;
		}
	}

	/// <summary>
	/// MaxSize is set to 5 and restored on every exit through onError or at the end. Trace with
	/// maxBundles 0: the first model is requested, the second model's id becomes lastModelId, then
	/// that id is requested and the loop waits for two loads; loadedIndex is 2 - 5 - 1 = -6, so
	/// both ids must be in loadedBundles. With a single model, lastModelId stays 0.
	/// </summary>
	IEnumerator TestRetainRecentlyUsedAssets(TestCallback callback)
	{
		callback(TestStatus.Status, "TestRetainRecentlyUsedAssets start.");

		ClearLoadedBundles(false);

		int recentLoadeBundleSize = 5;
		int lastMaxSize = orderedBundles.MaxSize;
		orderedBundles.MaxSize = recentLoadeBundleSize;

		Action<TestCallback, String> onError = delegate (TestCallback errorCallback, String errorMessage) {
			orderedBundles.MaxSize = lastMaxSize;
			errorCallback(TestStatus.Error, errorMessage);
		};

		if (loadedBundles.Count > 0)
		{
			onError(callback, "Loaded asset bundles could not be cleared.");
			yield break;
		}



		int numLoadedBundles = 0;
		GetAssetBundleCallback cb = delegate(string error, AssetBundle assetBundle, AssetBundleDataModel dataModel) {
			if (error != null)
			{
				onError(callback, error);
			}
			else
			{
				callback(TestStatus.Status, "Loaded id " + dataModel.Id);
				numLoadedBundles++;
			}
		};

		IList<int> loadedIds = new List<int>();
		int maxBundles = 0;
		int lastModelId = 0;
		foreach (AssetBundleDataModel model in Singleton<DataModelManager>.Instance.DataModel.AssetBundlesDM.Values)
		{
			if (loadedIds.Count > maxBundles)
			{
				lastModelId = model.Id;
				break;
			}
			loadedIds.Add(model.Id);
			GetAssetBundle(model.Id, cb);
		}

		while (numLoadedBundles < maxBundles)
		{
			callback(TestStatus.Status, "Waiting, " + numLoadedBundles + " loadedBundles.");
			yield return new WaitForSeconds(1.5f);
		}

		GetAssetBundle(lastModelId, cb);
		loadedIds.Add(lastModelId);
		maxBundles++;

		while (numLoadedBundles <= maxBundles)
		{
			callback(TestStatus.Status, "Waiting, " + numLoadedBundles + " loadedBundles.");
			yield return new WaitForSeconds(1.5f);
		}

		callback(TestStatus.Status, "Checking recently loaded assets.");
		int loadedIndex = loadedIds.Count - recentLoadeBundleSize - 1;
		for (int i = 0; i < loadedIds.Count; i++)
		{
			String key = CreateAssetKey(loadedIds[i]);
			if (i >= loadedIndex)
			{
				if (!loadedBundles.ContainsKey(key))
				{
					onError(callback, "Bundle id " + key + " should be loaded.");
					yield break;
				}
				else
				{
					callback(TestStatus.Status, "Bundle id " + key + " loaded.");
				}
			}
			else
			{
				if (loadedBundles.ContainsKey(key))
				{
					onError(callback, "Bundle id " + key + " should not be loaded.");
					yield break;
				}
				else
				{
					callback(TestStatus.Status, "Bundle id " + key + " not loaded.");
				}
			}	
		}

		orderedBundles.MaxSize = lastMaxSize;
		callback(TestStatus.Status, "TestRetainRecentlyUsedAssets complete.");
	}

	/// <summary>
	/// Renames one random bundle file to a 32-character X hash and expects
	/// RemoveUnreferencedBundles to delete it within 10 seconds. With no bundles in the data model,
	/// rnd.Next(0, 0) gives 0 and dms[0] throws ArgumentOutOfRangeException.
	/// </summary>
	IEnumerator TestRemoveStaleAssetBundle(TestCallback callback)
	{
		callback(TestStatus.Status, "TestRemoveStaleAssetBundle start.");

		ClearLoadedBundles(false);

		List<AssetBundleDataModel> dms = new List<AssetBundleDataModel>();
		foreach (AssetBundleDataModel model in Singleton<DataModelManager>.Instance.DataModel.AssetBundlesDM.Values)
		{
			dms.Add(model);
		}

		System.Random rnd = new System.Random();
		int randomIndex = rnd.Next(0, dms.Count);
		
		AssetBundleDataModel dm = dms[randomIndex];
		String filename = AssetBundleFileName(PlatformHash(dm), dm.Id);
		String fullPath = Path.Combine(persistentDataPath, filename);
		String newPath = Path.Combine(persistentDataPath, "XXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXX" + dm.Id);

		if (!File.Exists(fullPath))
		{
			callback(TestStatus.Error, "Missing asset bundle file " + fullPath);
			yield break;
		}

		File.Move(fullPath, newPath);
		callback(TestStatus.Status, "Asset bundle file renamed to " + newPath);

		RemoveUnreferencedBundles();
		float waitUntil = Time.time + 10.0f;
		while (File.Exists(newPath))
		{
			yield return new WaitForSeconds(0.5f);
			if (waitUntil < Time.time)
			{
				callback(TestStatus.Error, "TestRemoveStaleAssetBundle timed-out waiting for file to be removed.");
				yield break;
			}
		}

		callback(TestStatus.Status, "TestRemoveStaleAssetBundle complete.");
	}

	/// <summary>
	/// Deletes one random bundle file and waits until GetAssetBundle answers; success means the
	/// bundle was fetched again.
	/// </summary>
	IEnumerator TestMissingBundle(TestCallback callback)
	{
		callback(TestStatus.Status, "TestMissingBundle start.");

		ClearLoadedBundles(false);

		List<AssetBundleDataModel> dms = new List<AssetBundleDataModel>();
		foreach (AssetBundleDataModel model in Singleton<DataModelManager>.Instance.DataModel.AssetBundlesDM.Values)
		{
			dms.Add(model);
		}

		System.Random rnd = new System.Random();
		int randomIndex = rnd.Next(0, dms.Count);
		
		AssetBundleDataModel dm = dms[randomIndex];
		String filename = AssetBundleFileName(PlatformHash(dm), dm.Id);
		String fullPath = Path.Combine(persistentDataPath, filename);
		File.Delete(fullPath);
		callback(TestStatus.Status, "Asset bundle file deleted " + fullPath);

		bool done = false;
		GetAssetBundleCallback cb = delegate(string error, AssetBundle assetBundle, AssetBundleDataModel dataModel) {
			done = true;
			if (error != null)
			{
				callback(TestStatus.Error, error);
			}
			else
			{
				callback(TestStatus.Status, "TestMissingBundle complete.");
			}
		};
		GetAssetBundle(dm.Id, cb);
		while (!done)
		{
			yield return new WaitForSeconds(0.5f);
		}
	}

	public delegate IEnumerator TestDelegate(TestCallback callback);
	/// <summary>
	/// Runs the tests in order; yield return StartCoroutine waits for each to finish. The wrapper
	/// prefixes error messages and sets failed, which stops the run after the failing test, so
	/// Success is sent only when no test reported an error.
	/// </summary>
	IEnumerator RunTestsAsync(TestCallback callback)
	{
		TestDelegate[] tests = new TestDelegate[] {
			TestMissingBundle,
			TestRemoveStaleAssetBundle,
			TestReachability,
			TestRetainRecentlyUsedAssets
		};

		bool failed = false;
		TestCallback cb = delegate(TestStatus status, String message) {
			if (status == TestStatus.Error)
			{
				failed = true;
				message = "Error: " + message;
			}
			callback(status, message);
		};

		foreach (TestDelegate test in tests)
		{
			yield return StartCoroutine(test(cb));
			if (failed)
			{
				yield break;
			}
		}
		callback(TestStatus.Success, "All tests completed.");
	}

	public void DebugRunTests(TestCallback callback)
	{
		StartCoroutine(RunTestsAsync(callback));
	}
}
