// The start: Unity would load the first scene, Preloading, and run the game's MonoBehaviours. This
// host builds each scene's objects with the game's real components and the public fields the scene
// sets, runs frames, and prints what the game does: its log lines, the scene changes and each
// message box, which waits for an answer typed on standard input (y or n), as a tap would give it.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public const string FirstScene = "Preloading";
	public const string SplashNextScene = "Title";

	public static int Main()
	{
		Scenes.Register();
		Run(Console.In, Console.Out, 3000);
		return 0;
	}

	/// <summary>
	/// Runs frames from the first scene until the splash has handed over to its next scene, or
	/// maxFrames have run.
	/// </summary>
	public static void Run(TextReader input, TextWriter output, int maxFrames)
	{
		EngineHost.SceneChanged += scene => output.WriteLine("[scene] " + scene);
		EngineHost.Start(FirstScene);

		MessageBox answered = null;
		for (int frame = 0; frame < maxFrames; frame++)
		{
			if (SceneManagerName() == SplashNextScene && !GameSceneManager.IsTransitioning()) break;

			// A box is answered once it is ready; closing it opens the way for the next one.
			MessageBox box = MessageBox.instance;
			if (box != null && box.viewState == ViewController.ViewState.Ready && answered != box)
			{
				answered = box;
				Answer(box, input, output);
			}
			else if (box == null || box.viewState == ViewController.ViewState.Closed)
			{
				answered = null;
			}

			EngineHost.RunFrame();
			System.Threading.Thread.Sleep(1);
		}
	}

	static string SceneManagerName()
	{
		return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
	}

	static void Answer(MessageBox box, TextReader input, TextWriter output)
	{
		bool yesNo = box.buttons == MessageBoxButtons.YesNo;
		output.WriteLine("[message] " + box.textMessage.text + (yesNo ? " (y/n)" : " (press Enter)"));
		string line = input.ReadLine();
		output.WriteLine("[answer] " + (line ?? "(none)"));

		string buttonName = box.buttons == MessageBoxButtons.Ok ? "ButtonOk"
			: box.buttons == MessageBoxButtons.Confirm ? "ButtonConfirm"
			: line != null && line.Trim().ToLowerInvariant().StartsWith("y") ? "ButtonYes" : "ButtonNo";
		foreach (var button in box.GetComponentsInChildren<Button>())
		{
			if (button.name == buttonName) button.OnPointerClick(null);
		}
	}
}
