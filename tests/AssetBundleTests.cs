using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ThriftDataModel;
using UnityEngine;
using Xunit;

// Asset bundles fetched from the server stand-in, cached on disk, reused, stale files removed,
// owned content preloaded, proxies and icons filled from a bundle.
[Collection("Game")]
public class AssetBundleTests
{
	static DataModel Model { get { return DataModelManager.Instance.DataModel; } }

	static int ItemBundle(int item)
	{
		return Model.GetItemBundleId(Model.Items[item]);
	}

	static string CacheFile(int id)
	{
		return Path.Combine(Application.persistentDataPath, Model.AssetBundlesDM[id].AndroidHash + id);
	}

	static int Downloads(int id)
	{
		ServerStandIn.Server server = GameFixture.Server;
		lock (server)
		{
			return server.Requests.Count(r => r.StartsWith("/Bundles/") && r.EndsWith("/" + Model.AssetBundlesDM[id].AndroidHash + id));
		}
	}

	/// <summary>Runs frames until no bundle download is pending or running.</summary>
	static void Idle()
	{
		Assert.True(Engine.RunUntil(() => !AssetBundleManager.Instance.DownloadingIsInProgress(), 30f));
	}

	/// <summary>Gets a bundle as the game's callers do and waits for the answer.</summary>
	static AssetBundle Get(int id, out string error)
	{
		bool done = false;
		AssetBundle got = null;
		string failure = null;
		AssetBundleManager.Instance.GetAssetBundle(id, (err, ab, dm) => { failure = err; got = ab; done = true; });
		Assert.True(Engine.RunUntil(() => done, 20f), "no answer for bundle " + id);
		error = failure;
		return got;
	}

	static AssetBundle Get(int id)
	{
		string error;
		AssetBundle ab = Get(id, out error);
		Assert.Null(error);
		return ab;
	}

	/// <summary>Drops the bundle from memory and disk, so the next get must download it.</summary>
	static void Forget(int id)
	{
		Idle();
		AssetBundleManager.Instance.ClearLoadedBundles(false);
		File.Delete(CacheFile(id));
	}

	// Runs a coroutine on a helper object to its end.
	class Runner : MonoBehaviour
	{
	}

	static void Run(IEnumerator routine, float seconds = 30f)
	{
		GameObject go = new GameObject("Runner");
		bool done = false;
		Runner runner = go.AddComponent<Runner>();
		runner.StartCoroutine(Wrap(routine, () => done = true));
		Assert.True(Engine.RunUntil(() => done, seconds));
		Object.DestroyImmediate(go);
	}

	static IEnumerator Wrap(IEnumerator routine, System.Action end)
	{
		yield return routine;
		end();
	}

	[Fact]
	public void ABundleIsDownloadedOnceThenReusedFromMemoryAndFromTheDiskCache()
	{
		int id = ItemBundle(101);
		Forget(id);
		int before = Downloads(id);

		AssetBundle first = Get(id);
		Assert.Equal(Model.AssetBundlesDM[id].AndroidHash + id, first.name);
		Assert.True(File.Exists(CacheFile(id)));
		Assert.Equal(before + 1, Downloads(id));
		Assert.True(AssetBundleManager.Instance.IsAssetBundleDownloaded(id));

		Assert.Same(first, Get(id));
		AssetBundleManager.Instance.ClearLoadedBundles(false);
		AssetBundle fromDisk = Get(id);
		Assert.NotSame(first, fromDisk);
		Assert.Equal(before + 1, Downloads(id));

		string error;
		Assert.Null(Get(987654, out error));
		Assert.Equal("AssetBundle not found, id: 987654", error);
	}

	// A download that fails answers every caller waiting for that bundle, not only the first.
	[Fact]
	public void EveryCallerWaitingForAFailedDownloadHearsTheError()
	{
		int id = ItemBundle(101);
		Forget(id);
		AssetBundleManager manager = AssetBundleManager.Instance;
		string url = manager.dataModelAssetUrl;
		List<string> errors = new List<string>();
		manager.dataModelAssetUrl = GameFixture.Server.Url + "/Missing";
		try
		{
			manager.GetAssetBundle(id, (err, ab, dm) => errors.Add(err));
			manager.GetAssetBundle(id, (err, ab, dm) => errors.Add(err));
			Assert.True(Engine.RunUntil(() => errors.Count == 2, 10f), "callers answered: " + errors.Count);
		}
		finally
		{
			manager.dataModelAssetUrl = url;
		}
		Assert.All(errors, e => Assert.StartsWith("Download of ", e));
		Assert.False(AssetBundleManager.Instance.IsAssetBundleDownloaded(id));
	}

	[Fact]
	public void ACachedFileWhoseHashIsStaleIsRemovedAndTheBundleFetchedUnderTheNewHash()
	{
		ServerStandIn.Server server = GameFixture.Server;
		int id = ItemBundle(102);
		Get(id);
		Idle();
		string oldFile = CacheFile(id);
		Assert.True(File.Exists(oldFile));
		string oldHash = server.DataModel.AssetBundlesDM[id].AndroidHash;
		try
		{
			server.DataModel.AssetBundlesDM[id].AndroidHash = new string('a', 32);
			Assert.Equal(new string('a', 32), Refresh(server));
			AssetBundleManager.Instance.DebugOnDataModelChanged();
			Assert.True(Engine.RunUntil(() => !File.Exists(oldFile), 10f), "stale file kept");
			Assert.False(AssetBundleManager.Instance.IsAssetBundleDownloaded(id));

			int before = Downloads(id);
			Assert.Equal(new string('a', 32) + id, Get(id).name);
			Assert.True(File.Exists(CacheFile(id)));
			Assert.Equal(before + 1, Downloads(id));
		}
		finally
		{
			server.DataModel.AssetBundlesDM[id].AndroidHash = oldHash;
			Assert.Equal(oldHash, Refresh(server));
			AssetBundleManager.Instance.DebugOnDataModelChanged();
			Idle();
		}
		Assert.Equal(server.DataModelHash, Model.Md5Hash);
	}

	/// <summary>
	/// Writes the server's data model again and lets the game take it through its own request
	/// pipeline (the next request is told to update); answers the client's hash of the changed bundle.
	/// </summary>
	static string Refresh(ServerStandIn.Server server)
	{
		server.UpdateDataModel();
		ThriftProtocol.UserProfileResponse answer = null;
		SessionManager.Instance.RefreshUserProfile(new ThriftProtocol.GetRequest(), (err, response) => answer = response);
		GameFixture.Wait(() => answer);
		return Model.AssetBundlesDM.Values.First(b => b.Id == ItemBundle(102)).AndroidHash;
	}

	[Fact]
	public void PreloadFetchesTheOwnedCharacterTheDefaultGearAndTheReachableMaps()
	{
		ThriftProtocol.UserProfile profile = UserProfileManager.Instance.UserProfile;
		Character owned = Model.Characters[profile.Inventory.CharacterMap.Values.First().DefinitionId];
		int[] ownedIds =
		{
			Model.GetCharacterBundleId(owned),
			Model.GetArmorBundleId(Model.Armor[owned.DefaultArmorId]),
			Model.GetMeleeWeaponBundleId(Model.WeaponsMelee[owned.DefaultMeleeId]),
			Model.GetRangedWeaponBundleId(Model.WeaponsRanged[owned.DefaultRangedId]),
			Model.GetMapBundleId(Model.Maps[Model.Missions[9999].MapId]),
			Model.GetMapBundleId(Model.Maps[Model.Missions[1001].MapId]),
		};
		int icon = ItemBundle(103);
		Idle();
		AssetBundleManager.Instance.ClearLoadedBundles(false);
		foreach (int id in ownedIds.Concat(new[] { icon }))
		{
			File.Delete(CacheFile(id));
		}

		Run(TF2AssetBundlePreLoader.Instance.PreloadOwnedAssets());
		foreach (int id in ownedIds)
		{
			Assert.True(AssetBundleManager.Instance.IsAssetBundleDownloaded(id), "not preloaded: " + id);
			Assert.True(File.Exists(CacheFile(id)));
		}
		Idle();
		Assert.False(File.Exists(CacheFile(icon)));

		// A blocking preload with an id the data model lacks still ends. The preloads share one
		// count, so the bundles the last one loads from disk answer first.
		Engine.RunUntil(() => false, 1f);
		Run(AssetBundleManager.Instance.PreloadAssetBundles(new[] { 987654 }, true), 5f);
	}

	[Fact]
	public void PrefabProxyAndItemIconAreFilledFromTheirBundle()
	{
		Map map = Model.Maps[1];
		GameObject holder = new GameObject("MapHolder");
		PrefabProxy proxy = holder.AddComponent<PrefabProxy>();
		proxy.deactiveAllAtInstantiation = true;
		Run(proxy.ChangeAssetCoroutine(map.MapAsset, Model.GetMapBundleId(map)));
		Assert.StartsWith(map.MapAsset, proxy.Prefab.name);
		Assert.Same(holder.transform, proxy.Prefab.transform.parent);
		Assert.False(proxy.Prefab.activeSelf);

		// The icon's prefab in the bundle holds the thumbnail, as the real bundle's prefab does.
		Item item = Model.Items[101];
		GameObject iconAsset = (GameObject)Get(Model.GetItemBundleId(item)).Load(item.AssetName, typeof(GameObject));
		Texture2D thumbnail = new Texture2D(2, 2);
		iconAsset.AddComponent<ThumbnailHolder>().thumbnail = thumbnail;
		GameObject iconObject = new GameObject("Icon");
		UITexture texture = iconObject.AddComponent<UITexture>();
		ItemIcon icon = iconObject.AddComponent<ItemIcon>();
		icon.setIcon(item.AssetName, Model.GetItemBundleId(item));
		Assert.True(Engine.RunUntil(() => icon.loadingCompleted, 10f));
		Assert.Same(thumbnail, texture.mainTexture);

		// A bundle the data model doesn't know: loading completes, no texture.
		texture.mainTexture = null;
		icon.setIcon(item.AssetName, 987654);
		Assert.True(Engine.RunUntil(() => icon.loadingCompleted, 10f));
		Assert.Null(texture.mainTexture);
		Object.DestroyImmediate(holder);
		Object.DestroyImmediate(iconObject);
		Object.DestroyImmediate(iconAsset.GetComponent<ThumbnailHolder>());
	}
}
