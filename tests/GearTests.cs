// Gear equip on leaving the gear screen, upgrade and sell; with the helpers the character, gear and energon tests share.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ThriftProtocol;
using ThriftProtocol.Debug;
using ThriftProtocol.Equipment;
using UnityEngine;
using Xunit;
using static Widgets;

/// <summary>
/// What the character, gear and energon tests share: server round trips and the roots a scene or popup scene would hold.
/// </summary>
static class Widgets
{
	public static UserProfile Profile
	{
		get { return UserProfileManager.Instance.UserProfile; }
	}

	public static ServerStandIn.Server Server
	{
		get { return GameFixture.Server; }
	}

	public static ThriftDataModel.DataModel Model
	{
		get { return DataModelManager.Instance.DataModel; }
	}

	/// <summary>Runs frames until the action's callback has run.</summary>
	public static void Await(Action<Action> action)
	{
		bool done = false;
		action(() => done = true);
		Assert.True(Engine.RunUntil(() => done, 30f), "no answer in time");
	}

	/// <summary>Changes a wallet balance through /Debug/ChangeCurrency, as the debug panel does.</summary>
	public static void Give(string currency, int amount)
	{
		Await(done => SessionManager.Instance.DebugGiveCurrency(new ChangeCurrencyRequest { CurrencyName = currency, Amount = amount }, (e, r) => done()));
	}

	public static int CountOf(this UserProfile profile, string currency)
	{
		CurrencyBalance balance = profile.Wallet.Find(x => x.CurrencyName == currency);
		return balance == null ? 0 : balance.Balance;
	}

	public static int Sent(string endpoint)
	{
		lock (Server)
		{
			return Server.Requests.Count(x => x == endpoint);
		}
	}

	/// <summary>Runs frames until no scene transition runs and no popup show or hide is under way.</summary>
	public static void Settle()
	{
		Assert.True(Engine.RunUntil(() => !SceneTransitionManager.IsTransitioning() && !PopupManager.Acting, 20f));
	}

	/// <summary>
	/// A root as its scene holds it: built inactive, every public widget field the controller reads
	/// (and those of the game's own components among them) filled with a child holding that widget,
	/// arrays empty; then activated, so Awake finds them.
	/// </summary>
	public static T Build<T>(Action<T> more = null) where T : MonoBehaviour
	{
		GameObject root = new GameObject(typeof(T).Name);
		root.SetActive(false);
		if (typeof(PopupController).IsAssignableFrom(typeof(T)))
		{
			root.AddComponent<Camera>();
		}
		T controller = root.AddComponent<T>();
		Fill(controller, 2);
		if (more != null)
		{
			more(controller);
		}
		root.SetActive(true);
		return controller;
	}

	static void Fill(Component owner, int depth)
	{
		foreach (FieldInfo field in owner.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			Type type = field.FieldType;
			if (field.GetValue(owner) != null)
			{
				continue;
			}
			if (type.IsArray)
			{
				field.SetValue(owner, Array.CreateInstance(type.GetElementType(), 0));
				continue;
			}
			if (type != typeof(GameObject) && (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract))
			{
				continue;
			}
			GameObject child = new GameObject(field.Name);
			child.transform.parent = owner.transform;
			if (type == typeof(GameObject))
			{
				field.SetValue(owner, child);
				continue;
			}
			Component part = type == typeof(Transform) ? child.transform : child.AddComponent(type);
			field.SetValue(owner, part);
			if (depth > 0 && type.Assembly == typeof(PopupController).Assembly)
			{
				Fill(part, depth - 1);
			}
		}
	}

	/// <summary>The popup scene's root for the popup being shown: a controller that registers in Awake.</summary>
	public static PopupController Answer()
	{
		return Build<PopupController>();
	}

	/// <summary>Closes the popup, then runs the button's action, as StandardPopupController's buttons do.</summary>
	public static void Press(PopupController popup, Action action)
	{
		popup.Close();
		if (action != null)
		{
			action();
		}
		Settle();
	}

	public static void Destroy(params Component[] parts)
	{
		foreach (Component part in parts)
		{
			if (part)
			{
				UnityEngine.Object.DestroyImmediate(part.gameObject);
			}
		}
	}

	public static object Field(object owner, string name, object value = null)
	{
		FieldInfo field = owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
		if (value != null)
		{
			field.SetValue(owner, value);
		}
		return field.GetValue(owner);
	}
}

[Collection("Game")]
public class GearTests
{
	/// <summary>New gear of definition 2 (upgradable) from /Debug/AddAllEquipment, as the debug panel gives it.</summary>
	static string NewGear(ItemType type)
	{
		List<string> old = Ids(Profile).ToList();
		Await(done => SessionManager.Instance.DebugGiveEquipment(new AddAllEquipmentRequest(), (e, r) => done()));
		return Ids(Profile).First(id => !old.Contains(id) && Gear(Profile, id) == (2, 1, type));
	}

	static IEnumerable<string> Ids(UserProfile profile)
	{
		return profile.Inventory.ArmorMap.Keys.Concat(profile.Inventory.MeleeWeaponMap.Keys).Concat(profile.Inventory.RangedWeaponMap.Keys);
	}

	/// <summary>Definition id, level and kind of owned gear, or null.</summary>
	static (int, int, ItemType)? Gear(UserProfile profile, string id)
	{
		return profile.ArmorForId(id) != null ? (profile.ArmorForId(id).DefinitionId, profile.ArmorForId(id).Level, ItemType.Armor)
			: profile.MeleeWeaponForId(id) != null ? (profile.MeleeWeaponForId(id).DefinitionId, profile.MeleeWeaponForId(id).Level, ItemType.MeleeWeapon)
			: profile.RangedWeaponForId(id) != null ? (profile.RangedWeaponForId(id).DefinitionId, profile.RangedWeaponForId(id).Level, ItemType.RangedWeapon) : null;
	}

	static string Slot(UserProfile profile, string character, ItemType type)
	{
		EquippedGear gear = profile.EquipmentByCharacterId[character];
		return type == ItemType.Armor ? gear.EquippedArmor : type == ItemType.MeleeWeapon ? gear.EquippedMeleeWeapon : gear.EquippedRangedWeapon;
	}

	[Theory]
	[InlineData(ItemType.Armor)]
	[InlineData(ItemType.MeleeWeapon)]
	[InlineData(ItemType.RangedWeapon)]
	public void EquipOnLeavingUpgradeAndSellChangeTheProfile(ItemType type)
	{
		GearDetailSceneModel model = type == ItemType.Armor ? new ArmorGearDetailSceneModel()
			: type == ItemType.MeleeWeapon ? (GearDetailSceneModel)new MeleeGearDetailSceneModel() : new RangedGearDetailSceneModel();
		Give("credits", 1000);
		string gear = NewGear(type);
		string character = Profile.CurrentCharacter.InstanceId;

		// Leaving the screen with the gear equipped locally: it differs from the server's, so the controller sends it.
		model.currentlyEquippedLocalGearId = gear;
		Assert.NotEqual(character, model.EquippedOnCharacterInServer(gear));
		Await(done => model.SetGearInServer(model.currentlyEquippedLocalGearId, character, done));
		Assert.Equal(character, model.EquippedOnCharacterInServer(gear));
		Assert.Equal(gear, Slot(Server.Profile, character, type));

		// Upgrading costs what the screen shows.
		GearScrollButtonController button = new GameObject("gear").AddComponent<GearScrollButtonController>();
		button.gearInstanceId = gear;
		int cost = model.UpgradeCost(button);
		int credits = Profile.CountOf("credits");
		Await(done => SessionManager.Inventory.UpgradeGear(new UpgradeGearRequest { ItemId = gear, ItemType = type }, cost, done));
		Assert.True(cost > 0);
		Assert.Equal(credits - cost, Profile.CountOf("credits"));
		Assert.Equal(credits - cost, Server.Profile.CountOf("credits"));
		Assert.Equal((2, 2, type), Gear(Profile, gear));
		Assert.Equal((2, 2, type), Gear(Server.Profile, gear));

		// Selling pays what the screen shows and takes the gear off.
		int price = (int)model.SellCost(button);
		Await(done => SessionManager.Inventory.SellGear(new SellGearRequest { GearIds = new List<string> { gear } }, done));
		Assert.True(price > 0);
		Assert.Equal(credits - cost + price, Profile.CountOf("credits"));
		Assert.Equal(credits - cost + price, Server.Profile.CountOf("credits"));
		Assert.Null(Gear(Profile, gear));
		Assert.Null(Gear(Server.Profile, gear));
		Assert.Equal(SharedConstants.DefaultGearId, Slot(Profile, character, type));
		Destroy(button);
	}

	// Entering builds the list even after the filter panel was opened and closed unchanged.
	[Fact]
	public void EnteringAfterTheFilterPanelClosedUnchangedBuildsTheList()
	{
		Settle();
		SceneTransitionManagerHelper.PushToScene(SceneRegistry.Scene.GearDetail, new MeleeGearDetailSceneModel());
		GearDetailSceneController screen = Build<GearDetailSceneController>(c =>
		{
			c.upgradeCloseButton.gameObject.AddComponent<TweenScale>();
			c.gameObject.AddComponent<SceneTurntableController>();
			c.gameObject.AddComponent<PersistentSceneObjects>().persistentObjects = new List<PersistentSceneObject>();
		});
		screen.sortPanel.ShowPanel();
		screen.OnSortClosePressed();
		Settle();
		Assert.False(screen.initialLoadingSpiner.activeSelf);
		Destroy(screen);
	}

	// The confirmation's "yes, sell" sells and its "no" sells nothing.
	[Fact]
	public void SellConfirmationSellsOnYesOnly()
	{
		Settle();
		MeleeGearDetailSceneModel model = new MeleeGearDetailSceneModel();
		SceneTransitionManagerHelper.PushToScene(SceneRegistry.Scene.GearDetail, model);
		GearDetailSceneController screen = Build<GearDetailSceneController>(c =>
		{
			c.upgradeCloseButton.gameObject.AddComponent<TweenScale>();
			c.gameObject.AddComponent<SceneTurntableController>();
			c.gameObject.AddComponent<PersistentSceneObjects>().persistentObjects = new List<PersistentSceneObject>();
		});
		// The filter panel is open and unchanged, so entering the screen and leaving sell mode keep
		// the list as it is (entering closes the panel, so it is opened again).
		screen.sortPanel.ShowPanel();
		Settle();
		screen.sortPanel.ShowPanel();

		string gear = NewGear(ItemType.MeleeWeapon);
		int price = Profile.MeleeWeaponForId(gear).SellPrice;
		int credits = Profile.CountOf("credits");
		// In sell mode with the equipped weapon picked.
		Field(screen, "sellGearMode", true);
		((Dictionary<string, float>)Field(screen, "gearToSell"))[gear] = price;
		model.currentlyEquippedLocalGearId = gear;
		int sells = Sent("/Equipment/SellGear");
		bool loading = LoadingPopupManager.ShouldBlockInput;

		screen.OnSellGear();
		StandardPopupDataModel ask = Assert.IsType<StandardPopupDataModel>(PopupManager.CurrentPopupDM);
		Assert.Equal(new[] { "예팔게", "아니요" }, new[] { ask.leftLabel, ask.rightLabel });
		Press(Answer(), ask.rightAction);
		Give("credits", 0);
		Assert.Equal(sells, Sent("/Equipment/SellGear"));
		Assert.NotNull(Server.Profile.MeleeWeaponForId(gear));

		screen.OnSellGear();
		ask = Assert.IsType<StandardPopupDataModel>(PopupManager.CurrentPopupDM);
		Press(Answer(), ask.leftAction);
		Assert.True(Engine.RunUntil(() => !(bool)Field(screen, "sellGearMode"), 20f));
		Assert.Equal(sells + 1, Sent("/Equipment/SellGear"));
		Assert.Null(Profile.MeleeWeaponForId(gear));
		Assert.Equal(credits + price, Server.Profile.CountOf("credits"));
		Assert.Equal(credits + price, Profile.CountOf("credits"));
		// The sold weapon can't be sent as equipped when the screen is left.
		Assert.Equal(SharedConstants.DefaultGearId, model.currentlyEquippedLocalGearId);
		Assert.Equal(loading, LoadingPopupManager.ShouldBlockInput);
		Destroy(screen);
	}
}
