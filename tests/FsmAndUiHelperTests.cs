/*
 * Builds small state machines, widgets and a pooled table by hand and steps frames through Engine
 * to check how they behave. The cases are a machine walking wait, send, show and done states; a
 * pause state that holds timed transitions; a rarity frame switcher; the depth a press-to-play
 * side takes; and a pool table that asks its factory only for rows inside the panel's clip region.
 * Each test builds its objects from scratch and destroys them at the end.
 */
using System.Collections.Generic;
using System.Linq;
using FSM;
using UnityEngine;
using Xunit;
using static SceneTestHelpers;

// FSM states and transitions; UI helpers.
public class FsmAndUiHelperTests
{
	/// <summary>
	/// A state object under the machine, inactive until the machine enters it, as the editor holds it.
	/// </summary>
	static T State<T>(GameObject machine, string name) where T : FSM.State
	{
		GameObject go = Child(machine, name);
		// Deactivating the object before adding the component means Unity defers the state's Awake
		// and OnEnable until the machine activates it.
		go.SetActive(false);
		return go.AddComponent<T>();
	}

	/// <summary>
	/// Adds the transition to the source state's own object. A null target, as used for Done,
	/// leaves the machine with no state.
	/// </summary>
	static T Leave<T>(FSM.State from, FSM.State to) where T : Transition
	{
		T t = from.gameObject.AddComponent<T>();
		t.nextState = to;
		return t;
	}

	[Fact]
	public void StateMachineWalksItsStatesThroughTheirTransitions()
	{
		GameObject root = new GameObject("FSM");
		GameObject shown = new GameObject("Shown");
		shown.SetActive(false);
		EmptyState wait = State<EmptyState>(root, "Wait");
		SendMessageState send = State<SendMessageState>(root, "Send");
		SetGameObjectsActiveState show = State<SetGameObjectsActiveState>(root, "Show");
		EmptyState done = State<EmptyState>(root, "Done");
		FSM.StateMachine machine = root.AddComponent<FSM.StateMachine>();
		Leave<TimedTransition>(wait, send).waitTime = 1f;
		send.target = machine;
		send.messageName = "go";
		Leave<MessageReceivedTransition>(send, show).messageName = "go";
		show.objects = new List<GameObject> { shown };
		show.active = true;
		// The message was used up leaving Send, so only the button leaves Show.
		Leave<MessageReceivedTransition>(show, done).messageName = "go";
		ButtonPressTransition button = Leave<ButtonPressTransition>(show, done);
		Leave<StateDoneTransition>(done, null);

		machine.StartAtState(wait);
		// The test expects this second start to have no effect: after two frames the machine sits
		// in Wait, not Done.
		machine.StartAtState(done);
		Engine.RunFrames(2);
		Assert.Same(wait, machine.currentState);
		Assert.True(wait.gameObject.activeSelf);
		// Wait's 1-second timer leads to Send. Send's "go" message to the machine fires Send's
		// message transition, so Show is reached within the 5 seconds and the earlier states'
		// objects are deactivated.
		Assert.True(Engine.RunUntil(() => machine.currentState == show, 5f));
		Assert.False(wait.gameObject.activeSelf || send.gameObject.activeSelf);
		Assert.True(shown.activeSelf);

		// Three more frames without a press must keep the machine in Show, because the "go"
		// message was already used up.
		Engine.RunFrames(3);
		Assert.Same(show, machine.currentState);
		// The press moves the machine to Done on the next frame. Done's transition has no next
		// state, so one frame later currentState is null and Done's object is deactivated.
		button.OnClick();
		Engine.Frame();
		Assert.Same(done, machine.currentState);
		Engine.Frame();
		Assert.Null(machine.currentState);
		Assert.False(done.gameObject.activeSelf);
		Object.DestroyImmediate(root);
		// The shown object is not under the machine's root, so it is destroyed separately.
		Object.DestroyImmediate(shown);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void PauseStateHoldsTimedTransitionsUnlessTheyIgnorePause(bool ignorePause)
	{
		GameObject root = new GameObject("FSM");
		PauseGameState paused = State<PauseGameState>(root, "Paused");
		EmptyState after = State<EmptyState>(root, "After");
		FSM.StateMachine machine = root.AddComponent<FSM.StateMachine>();
		TimedTransition timed = Leave<TimedTransition>(paused, after);
		timed.waitTime = 0.1f;
		timed.ignorePause = ignorePause;

		// The pause state pauses the TimeScaler on its first frame. With a 0.1-second wait and a
		// 1-second budget, only a transition that ignores pause reaches After.
		machine.StartAtState(paused);
		Engine.Frame();
		Assert.True(Singleton<TimeScaler>.Instance.Paused());
		Assert.Equal(ignorePause, Engine.RunUntil(() => machine.currentState == after, 1f));
		// Destroying the machine while it is paused must release the pause and put the time scale
		// back to 1.
		Object.DestroyImmediate(root);
		Engine.Frame();
		Assert.False(Singleton<TimeScaler>.Instance.Paused());
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void RarityControllerShowsOnlyTheFrameOfTheRarity()
	{
		GameObject go = new GameObject("Rarity");
		GameObject[] frames = { Child(go, "Common"), Child(go, "Rare"), Child(go, "Legend") };
		RarityController rarity = go.AddComponent<RarityController>();
		// Values pair with frames by index, so SetRarity(3) shows only index 1 ("Rare"). Before
		// any SetRarity call, every frame is hidden.
		rarity.rarityValues = new[] { 1, 3, 5 };
		rarity.rarityFrames = frames;
		Engine.Frame();
		Assert.DoesNotContain(frames, f => f.activeSelf);
		Assert.Null(rarity.CurrentRarityObject);

		rarity.SetRarity(3);
		Assert.Equal(new[] { false, true, false }, frames.Select(f => f.activeSelf));
		Assert.Same(frames[1], rarity.CurrentRarityObject);
		rarity.SetRarity(5);
		Assert.Equal(new[] { false, false, true }, frames.Select(f => f.activeSelf));
		Object.DestroyImmediate(go);
	}

	/// <summary>
	/// A factory that records each index it is asked for and each item handed back. Every row is 40
	/// high at any width, and each item is created inactive with a UIWidget.
	/// </summary>
	class Rows : TableItemFactory
	{
		/// <summary>
		/// The test lowers this later and calls UpdateItems to rebuild the table.
		/// </summary>
		public int count = 10;
		public List<int> given = new List<int>();
		public List<GameObject> released = new List<GameObject>();

		public int GetItemCount()
		{
			return count;
		}

		public GameObject GetItem(int index)
		{
			given.Add(index);
			GameObject go = new GameObject("Row" + index);
			go.AddComponent<UIWidget>();
			go.SetActive(false);
			return go;
		}

		public int GetItemHeight(int index, int atWidth)
		{
			return 40;
		}

		public void ReleaseItem(GameObject item)
		{
			released.Add(item);
		}
	}

	// The chosen side takes the target widget's depth; the widgets under it keep their offsets above it.
	[Fact]
	public void PressToPlaySideTakesTheTargetDepthAndKeepsItsChildrenAbove()
	{
		GameObject go = new GameObject("PressToPlay");
		PressToPlayWidget press = go.AddComponent<PressToPlayWidget>();
		press.leftSided = Child(go, "Left");
		press.rightSided = Child(go, "Right");
		press.rightSided.AddComponent<UIWidget>();
		UIWidget side = press.leftSided.AddComponent<UIWidget>();
		// The side widget sits at depth 1 and its arrow at 3, an offset of 2.
		side.depth = 1;
		UIWidget arrow = Child(press.leftSided, "Arrow").AddComponent<UIWidget>();
		arrow.depth = 3;
		UIWidget target = new GameObject("Play").AddComponent<UIWidget>();
		target.depth = 10;
		// Passing true picks the left side here. With a target depth of 10, the side becomes 10
		// and the arrow 10 + 2 = 12.
		press.AttachToWidget(target, true);
		Assert.Equal(new[] { 10, 12 }, new[] { side.depth, arrow.depth });
		Object.DestroyImmediate(target.gameObject);
	}

	[Fact]
	public void PoolTableHoldsItemsOnlyInTheVisibleRows()
	{
		GameObject panelObject = new GameObject("Scroller");
		UIPanel panel = panelObject.AddComponent<UIPanel>();
		// The clip region is 200 wide and 100 high, centred 50 below the panel origin, so it spans
		// from the origin down to -100.
		panel.baseClipRegion = new Vector4 { y = -50, z = 200, w = 100 };
		UIPoolTable table = Child(panelObject, "Table").AddComponent<UIPoolTable>();
		Rows rows = new Rows();
		table.SetItemPool(rows);
		Engine.Frame();

		// Rows are 40 high from the top: rows 0 to 2 reach into the 100 visible.
		Assert.Equal(10, table.children.Count);
		Assert.Equal(new[] { 0, 1, 2 }, rows.given.OrderBy(i => i));
		// Each slot holds its item as its first child. The item's widget is stretched to the
		// 200-wide clip and anchored on the right to the panel at relative 1.
		Transform row1 = table.children[1].GetChild(0);
		Assert.True(row1.gameObject.activeSelf);
		Assert.Equal(200, row1.GetComponent<UIWidget>().width);
		Assert.Same(panel.transform, row1.GetComponent<UIWidget>().rightAnchor.target);
		Assert.Equal(1f, row1.GetComponent<UIWidget>().rightAnchor.relative);

		// Scrolled up by 90: rows 0 and 1 go back to the pool, rows 3 and 4 come in.
		table.transform.localPosition = new Vector3(0, 90, 0);
		Engine.Frame();
		Assert.Equal(new[] { 0, 1, 2, 3, 4 }, rows.given.OrderBy(i => i));
		Assert.Equal(2, rows.released.Count);
		// Released items come back inactive and detached from the table.
		Assert.DoesNotContain(rows.released, r => r.activeSelf || r.transform.parent != null);

		// Rebuilt for two rows, both now above the visible area.
		rows.count = 2;
		// With the table still moved up by 90, both new rows (0 to 80) lie above the band. The
		// three held rows 2 to 4 are released too, which makes 5 in all.
		table.UpdateItems();
		Engine.Frame();
		Assert.Equal(2, table.children.Count);
		Assert.Equal(5, rows.released.Count);
		// Released items are detached, so destroying the panel would not reach them.
		foreach (GameObject r in rows.released)
		{
			Object.DestroyImmediate(r);
		}
		Object.DestroyImmediate(panelObject);
	}
}
