// The start: Unity would load the first scene, Preloading, and run the game's MonoBehaviours. This
// host builds each scene's objects with the game's real components and the public fields the scene
// sets, runs frames, and prints what the game does: its log lines, the scene changes, each view as it
// becomes ready (its texts and active buttons) and each message box, which waits for an answer typed
// on standard input (y or n). Other typed lines are taps and waits (see README.md); it ends when the
// input ends.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.UI;

public static class Program
{
	public const string FirstScene = "Preloading";

	/// <summary>Scenes that go on by themselves: the host waits for them to hand over.</summary>
	static readonly string[] PassingScenes = { FirstScene, "Splash", "OpeningMovie" };

	const int QuietFrames = 30;

	static TextWriter output;
	static string describedScreen;
	static readonly HashSet<ViewController> readyViews = new HashSet<ViewController>();

	public static int Main()
	{
		Scenes.Register();
		Run(Console.In, Console.Out, 3000);
		EngineHost.Quit();
		return 0;
	}

	/// <summary>
	/// Runs the game from the first scene: frames until it waits for the player, then one typed line,
	/// until the input ends. maxFrames bounds each wait.
	/// </summary>
	public static void Run(TextReader input, TextWriter output, int maxFrames)
	{
		readyViews.Clear();
		answeredMessages.Clear();
		describedScreen = null;
		EngineHost.SceneChanged -= OnSceneChanged;
		EngineHost.SceneChanged += OnSceneChanged;
		Program.output = output;
		EngineHost.Start(FirstScene);
		Continue(input, maxFrames);
	}

	/// <summary>Goes on from where the game waits, with more typed lines.</summary>
	public static void Continue(TextReader input, int maxFrames)
	{
		while (Settle(input, maxFrames))
		{
			string line = input.ReadLine();
			if (line == null) break;
			output.WriteLine("> " + line);
			Execute(line.Trim(), input);
		}
	}

	static void OnSceneChanged(string scene)
	{
		output.WriteLine("[scene] " + scene);
	}

	/// <summary>
	/// Runs frames until no scene change or view transition is under way for a while, answering
	/// message boxes on the way. False when the input ended at a message box.
	/// </summary>
	static bool Settle(TextReader input, int maxFrames)
	{
		int quiet = 0;
		for (int frame = 0; frame < maxFrames && quiet < QuietFrames; frame++)
		{
			if (!Frame(input)) return false;
			bool busy = GameSceneManager.IsTransitioning() || PassingScenes.Contains(SceneName()) && !viewWaiting || viewTransitioning || EngineHost.downloading;
			quiet = busy ? 0 : quiet + 1;
		}
		string screen = "[screen] " + SceneName() + Describe(null);
		if (screen != describedScreen)
		{
			describedScreen = screen;
			output.WriteLine(screen);
		}
		return true;
	}

	/// <summary>Whether a view was in a transition, or one (not a message box) was shown, after the last frame.</summary>
	static bool viewTransitioning, viewWaiting;

	/// <summary>One frame, then what became ready is printed; a ready message box waits for its answer.</summary>
	static bool Frame(TextReader input)
	{
		EngineHost.RunFrame();
		// Downloads run on their own threads in real time.
		System.Threading.Thread.Sleep(1);
		viewTransitioning = viewWaiting = false;
		foreach (var view in Object.FindObjectsOfType<ViewController>())
		{
			viewTransitioning |= view.viewState == ViewController.ViewState.Transitioning;
			viewWaiting |= view.viewState == ViewController.ViewState.Ready && !(view is MessageBox);
			if (view.viewState != ViewController.ViewState.Ready) { readyViews.Remove(view); continue; }
			// An open message box whose message the game changed asks again.
			if (!readyViews.Add(view) && !(view is MessageBox changed && changed.textMessage.text != answeredMessages[changed])) continue;
			if (view is MessageBox box) { if (!Answer(box, input)) return false; }
			else output.WriteLine("[view] " + view.name + Describe(view.view != null ? view.view : view.transform));
		}
		return true;
	}

	static string SceneName()
	{
		return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
	}

	static readonly Dictionary<MessageBox, string> answeredMessages = new Dictionary<MessageBox, string>();

	static bool Answer(MessageBox box, TextReader input)
	{
		answeredMessages[box] = box.textMessage.text;
		bool yesNo = box.buttons == MessageBoxButtons.YesNo;
		output.WriteLine("[message] " + box.textMessage.text + (yesNo ? " (y/n)" : " (press Enter)"));
		string line = input.ReadLine();
		output.WriteLine("[answer] " + (line ?? "(none)"));
		if (line == null) return false;

		string buttonName = box.buttons == MessageBoxButtons.Ok ? "ButtonOk"
			: box.buttons == MessageBoxButtons.Confirm ? "ButtonConfirm"
			: line.Trim().ToLowerInvariant().StartsWith("y") ? "ButtonYes" : "ButtonNo";
		foreach (var button in box.GetComponentsInChildren<Button>())
		{
			if (button.name == buttonName) button.OnPointerClick(null);
		}
		return true;
	}

	/// <summary>The texts shown under root and the labels of its active buttons.</summary>
	static string Describe(Transform root)
	{
		var texts = (root != null ? root.GetComponentsInChildren<Text>() : Object.FindObjectsOfType<Text>()).Where(t => t.gameObject.activeInHierarchy && t.text != "" && t.GetComponentInParent<LevelListItem>() == null).Select(t => t.text.Replace("\n", " "));
		var buttons = ActiveButtons(root).Select(b => b.label);
		var scroller = root != null ? null : Object.FindObjectOfType<UnityEngine.UI.Extensions.HorizontalScrollSnap>();
		var levels = scroller == null ? new string[0] : scroller.GetComponentsInChildren<LevelListItem>()
			.Where(item => item.transform.parent.GetSiblingIndex() == scroller.CurrentPage).Select(item => item.level
			+ (item.isLocked ? " locked" : " " + item.stars.Count(star => star.sprite == item.starSprite_Filled) + "*"));
		var gadgets = (root != null ? root.GetComponentsInChildren<GadgetMenuItem>() : new GadgetMenuItem[0]).Where(g => g.gameObject.activeInHierarchy)
			.Select(g => g.gadgetId + (g.isLocked ? " locked" : g.isEquipped ? " equipped" : ""));
		var slots = (root != null ? root.GetComponentsInChildren<GadgetSlot>() : new GadgetSlot[0])
			.Select(slot => slot.name + " " + Singleton<PlayerCharactersManager>.instance.selectedPlayer.playerActionController.GetEquippedGadget(slot.gadgetIndex)?.gadgetId);
		return ": " + string.Join(" | ", texts) + " [" + string.Join(", ", buttons) + "]"
			+ (levels.Any() ? " page " + (scroller.CurrentPage + 1) + " levels: " + string.Join(", ", levels) : "")
			+ (gadgets.Any() ? " gadgets: " + string.Join(", ", gadgets) + "; " + string.Join(", ", slots) : "")
			+ (root == null ? LevelScene.Shown() : "");
	}

	/// <summary>
	/// Active, interactable buttons under root, labelled by their object's name; a name that several
	/// share gets the button's text (a level list item its level).
	/// </summary>
	static List<(string label, Button button)> ActiveButtons(Transform root)
	{
		var buttons = (root != null ? root.GetComponentsInChildren<Button>() : Object.FindObjectsOfType<Button>())
			.Where(b => b.gameObject.activeInHierarchy && b.IsInteractable()).ToList();
		string Name(Button b) { return b.name.Replace("(Clone)", ""); }
		return buttons.Select(b =>
		{
			var stats = b.GetComponent<PlayerStatsPanelController>();
			string label = b is LevelListItem item ? "Level " + item.level : stats != null ? "PlayerStats " + stats.playerEntity.characterId : Name(b);
			if (!(b is LevelListItem) && stats == null && buttons.Count(o => Name(o) == label) > 1)
			{
				var text = b.GetComponentsInChildren<Text>().FirstOrDefault(t => t.gameObject.activeInHierarchy && t.text != "");
				label += " " + (text != null ? text.text : buttons.IndexOf(b).ToString());
			}
			return (label, b);
		}).ToList();
	}

	/// <summary>A drag of a gadget in the gadget menu, by its id, dropped on a slot, by its name.</summary>
	static void Drag(string gadget, string slotName)
	{
		var item = Object.FindObjectsOfType<GadgetMenuItem>().FirstOrDefault(g => g.gadgetId.ToString() == gadget);
		var slot = Object.FindObjectsOfType<GadgetSlot>().FirstOrDefault(s => s.name == slotName);
		if (item == null || slot == null)
		{
			output.WriteLine("[host] no gadget '" + gadget + "' or slot '" + slotName + "' shown");
			return;
		}
		var pointer = new UnityEngine.EventSystems.PointerEventData { pointerDrag = item.gameObject };
		item.OnBeginDrag(pointer);
		item.OnDrag(pointer);
		slot.OnDrop(pointer);
		item.OnEndDrag(pointer);
	}

	/// <summary>A tap on an active toggle (a tab), by its name, which turns it on.</summary>
	static void Toggle(string name)
	{
		var toggle = Object.FindObjectsOfType<Toggle>().FirstOrDefault(t => t.name == name && t.gameObject.activeInHierarchy);
		if (toggle == null) output.WriteLine("[host] no active toggle '" + name + "'");
		else toggle.isOn = true;
	}

	static void Execute(string line, TextReader input)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		int count = words.Length > 1 && int.TryParse(words[words.Length - 1], out int n) ? n : 1;

		if (words[0] == "wait") { for (int i = 0; i < count; i++) if (!Frame(input)) return; return; }
		if (words[0] == "screen") { output.WriteLine("[screen] " + SceneName() + Describe(null)); return; }
		if (words[0] == "drag" && words.Length == 3) { Drag(words[1], words[2]); return; }
		if (words[0] == "toggle" && words.Length == 2) { Toggle(words[1]); return; }
		if (LevelScene.Command(words, count, () => Frame(input))) return;

		var match = ActiveButtons(null).FirstOrDefault(b => string.Equals(b.label, line, StringComparison.OrdinalIgnoreCase));
		if (match.button == null)
		{
			NoButton(line);
			return;
		}
		match.button.OnPointerClick(new UnityEngine.EventSystems.PointerEventData());
	}

	/// <summary>Says that no active button goes by the name.</summary>
	internal static void NoButton(string name)
	{
		output.WriteLine("[host] no active button '" + name + "'; type 'screen' to list them");
	}
}
