using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class StartupTests
{
	[Fact]
	public void BootSignsInLoadsTheDataModelAndProfileAndPreloadsOwnedBundles()
	{
		ServerStandIn.Server server = GameFixture.Server;
		// Only the first two requests starting with "/Login" are compared, in order; later ones
		// are ignored.
		Assert.Equal(new[] { "/Login", "/Login/Authorize" }, server.Requests.Where(r => r.StartsWith("/Login")).Take(2));
		Assert.Equal(server.DataModelHash, DataModelManager.Instance.DataModel.Md5Hash);
		Assert.Equal(server.DataModel.Characters.Count, DataModelManager.Instance.DataModel.Characters.Count);
		Assert.Equal(server.Profile.Inventory.CharacterMap.Keys, UserProfileManager.Instance.UserProfile.Inventory.CharacterMap.Keys);
		Assert.NotNull(SessionManager.Inventory);
		Assert.True(TF2AssetBundlePreLoader.Instance.IsAssetPreLoaded(TF2AssetBundlePreLoader.TF2AssetPreLoadStatus.DoneCharacters));
		// The bundle id is looked up from the first owned character's DefinitionId.
		int characterBundle = DataModelManager.Instance.DataModel.GetCharacterBundleId(DataModelManager.Instance.DataModel.Characters[server.Profile.Inventory.CharacterMap.Values.First().DefinitionId]);
		Assert.True(AssetBundleManager.Instance.IsAssetBundleDownloaded(characterBundle));
	}
}
