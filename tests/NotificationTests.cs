/*
 * Checks that LocalNotifier schedules one local notification per data model entry when the game
 * pauses and cancels them on resume. WithModel swaps in a two-entry model for each test and
 * restores the previous one afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ThriftDataModel;
using UnityEngine;
using Xunit;

public class NotificationTests
{
	// The data model is process-wide: the test puts its own in and the previous one back.
	static void WithModel(DataModel dataModel, Action act)
	{
		DataModel old = DataModelManager.Instance.DataModel;
		DataModelManager.Instance.DataModel = dataModel;
		try
		{
			act();
		}
		finally
		{
			DataModelManager.Instance.DataModel = old;
		}
	}

	static DataModel Model()
	{
		DataModel dm = new DataModel();
		dm.LocalNotifications = new List<LocalNotification>
		{
			new LocalNotification { Description = "Come back", TimeAfterLastPlay = 30 },
			new LocalNotification { Description = "Energon is full", TimeAfterLastPlay = 120 }
		};
		return dm;
	}

	/// <summary>
	/// Only the two test messages count, so notifications scheduled by anything else don't change
	/// the totals.
	/// </summary>
	static int[] Mine()
	{
		return ELANManager.scheduled.Where(n => n.Value.message == "Come back" || n.Value.message == "Energon is full").Select(n => n.Key).ToArray();
	}

	[Fact]
	public void PauseSchedulesOnePerEntryAndResumeCancelsThem()
	{
		WithModel(Model(), () =>
		{
			Singleton<LocalNotifier>.Instantiate();
			Engine.Frame();

			Engine.Pause(true);
			int[] ids = Mine();
			Assert.Equal(2, ids.Length);
			// Delays are the entries' TimeAfterLastPlay times 60, so 30 gives 1800 and 120 gives
			// 7200. They are sorted because the schedule order isn't checked.
			Assert.Equal(new long[] { 1800, 7200 }, ids.Select(id => ELANManager.scheduled[id].delaySeconds).OrderBy(d => d));
			Assert.Single(ids.Select(id => ELANManager.scheduled[id].title).Distinct());
			// The same ids are stored in PlayerPrefs, in any order.
			Assert.Equal(ids.OrderBy(i => i), PlayerPrefsX.GetIntArray(Constants.PlayerPrefKeys.ScheduledNotifications).OrderBy(i => i));

			Engine.Pause(false);
			Assert.Empty(Mine());
		});
	}

	[Fact]
	public void WithoutDataModelPauseSchedulesNothingButLaunchStillCancels()
	{
		WithModel(Model(), () =>
		{
			Singleton<LocalNotifier>.Instantiate();
			Engine.Frame();
			Engine.Pause(true);
			Assert.Equal(2, Mine().Length);

			// A new launch: the data model is not loaded when LocalNotifier starts and treats it as a resume.
			DataModelManager.Instance.DataModel = null;
			// With no model, the second pause adds nothing, and the resume still cancels the two
			// notifications already scheduled.
			Engine.Pause(true);
			Assert.Equal(2, Mine().Length);
			Engine.Pause(false);
			Assert.Empty(Mine());
		});
	}
}
