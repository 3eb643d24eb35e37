/*
 * Runs the built scene as a console game: one thread reads typed lines while the main loop
 * advances the engine one frame at a time by the real seconds elapsed. Each line is handled
 * between frames, so a command's effects show from the next frame on. Run maps a command to the
 * tap, button press or text entry the player would make, first checking that its target is on
 * screen, and Show prints the visible state.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using LANRIDOR;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part of the engine: builds the scene, runs frames in real time and turns each typed
/// line into the tap or typed field it stands for.
/// </summary>
public static class Program
{
	const string Help = "commands: open game|capture|channel|top, theme NAME, slot 0|1, button, tap, name TEXT, channelname TEXT, unban, shop, buy ROW, tutorial, next, hover NAME, leave NAME, wait SECONDS, show, quit";

	static GameScene scene;

	public static void Main()
	{
		scene = GameScene.Build();
		Console.WriteLine(Help);
		// Console.ReadLine blocks, so a separate thread reads while frames keep running; the end
		// of input completes the collection so the loop can stop.
		var lines = new BlockingCollection<string>();
		var reader = new Thread(() =>
		{
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				lines.Add(line);
			}
			lines.CompleteAdding();
		});
		// A background thread does not keep the process alive after quit while it still waits on
		// ReadLine.
		reader.IsBackground = true;
		reader.Start();

		var clock = Stopwatch.StartNew();
		double last = 0;
		double waitUntil = 0;
		while (true)
		{
			double now = clock.Elapsed.TotalSeconds;
			// The delta is the real time since the last frame; the first one covers the time since
			// the clock started.
			Frame((float)(now - last));
			last = now;
			string command;
			// During a wait, frames still run every 20 ms but commands queue up; wait 2.5 gives
			// 2.5 s of frames before the next line is taken.
			if (now < waitUntil)
			{
				Thread.Sleep(20);
			}
			else if (lines.TryTake(out command, 20))
			{
				double seconds;
				// A wait whose number does not parse, as in wait soon, goes to Run and is reported
				// as unknown.
				if (command.StartsWith("wait ") && double.TryParse(command.Substring(5), out seconds))
				{
					waitUntil = now + seconds;
				}
				else if (command.Trim() == "quit")
				{
					break;
				}
				else
				{
					Run(command);
				}
			}
			else if (lines.IsCompleted)
			{
				break;
			}
		}
	}

	static void Frame(float seconds)
	{
		// Engine.RunFrame lets exceptions from scripts out, so catching them here keeps the loop
		// going after a failed frame.
		try
		{
			Engine.RunFrame(seconds);
		}
		catch (Exception e)
		{
			UnityEngine.Debug.Log(e);
		}
	}

	/// <summary>
	/// Does what one typed line stands for; a mistyped one says so.
	/// </summary>
	public static void Run(string line)
	{
		// Splits into at most two parts: name My first video gives the command name and the
		// argument My first video.
		string[] parts = line.Trim().Split(new[] { ' ' }, 2);
		string arg = parts.Length > 1 ? parts[1] : "";
		// Read once before the switch; this is the capture screen's current panel, possibly null.
		VideoPanel panel = scene.capture.videoPanel;
		bool captureOpen = scene.capture.gameObject.activeInHierarchy;
		try
		{
			switch (parts[0])
			{
				case "":
					break;
				case "open":
					string[] screens = { "game", "capture", "channel", "top" };
					// The word's index is the GameState value: channel is 2, ChannelInfo, and game
					// hides every screen.
					int state = Array.IndexOf(screens, arg);
					if (state < 0)
						Console.WriteLine("open what? " + string.Join("|", screens));
					else
						GameManager.Instance.SetGameState((GameManager.GameState)state);
					break;
				case "theme":
				case "hover":
				case "leave":
					// theme taps the button, while hover and leave show and hide its label.
					VideoThemeSelecter button = ThemeButton(arg);
					if (button == null)
						Console.WriteLine("no theme button " + arg + " on screen");
					else if (parts[0] == "theme")
						button.Tap();
					else
						button.ShowLabel(parts[0] == "hover");
					break;
				case "slot":
					int slot;
					// The slot must be an index into the panel's themeImages, 0 or 1 for the two
					// slots the template builds.
					if (captureOpen && panel != null && int.TryParse(arg, out slot) && slot >= 0 && slot < panel.themeImages.Length)
						panel.themeImages[slot].Tap();
					else
						Console.WriteLine("no slot " + arg + " on screen");
					break;
				case "button":
					if (captureOpen && panel != null)
						panel.Action();
					else
						Console.WriteLine("no video panel on screen");
					break;
				case "tap":
					if (scene.tapper.gameObject.activeInHierarchy)
						scene.tapper.Tap();
					else
						Console.WriteLine("no tap area on screen");
					break;
				case "name":
					// Typing is mirrored by setting both the field and its text component before
					// the panel is told the new name.
					if (captureOpen && panel != null && panel.nameText.interactable)
					{
						panel.nameText.text = arg;
						panel.nameText.textComponent.text = arg;
						panel.ChangeName(arg);
					}
					else
						Console.WriteLine("the video's name can't be typed now");
					break;
				case "channelname":
					if (scene.channelInfo.gameObject.activeInHierarchy)
					{
						// The new name goes into the first of the channel name texts.
						scene.channelInfo.channelNameTexts[0].text = arg;
						scene.channelInfo.ChangeName();
					}
					else
						Console.WriteLine("the channel screen is not open");
					break;
				case "unban":
					if (captureOpen && panel != null && panel.bannedButton.activeInHierarchy)
					{
						panel.SetUnbanTarget();
						VideoPanel.Unban();
					}
					else
						Console.WriteLine("no banned video on screen");
					break;
				case "shop":
					// Toggles the shop; its rows wake up the first time it opens.
					scene.shop.gameObject.SetActive(!scene.shop.gameObject.activeSelf);
					break;
				case "buy":
					// Matches the row's displayed name or its object name, which is an ability
					// type name such as ShockAbility; the first match wins.
					UpgradableAbility row = Array.Find(scene.shopRows, o => o.nameText.text == arg || o.name == arg);
					if (row != null && row.buyButton.activeInHierarchy)
						row.Buy();
					else
						Console.WriteLine("no buy button for " + arg + " on screen");
					break;
				case "tutorial":
					scene.tutorial.gameObject.SetActive(true);
					break;
				case "next":
					if (scene.tutorial.gameObject.activeInHierarchy)
						scene.tutorial.NextPanel();
					else
						Console.WriteLine("the tutorial is not open");
					break;
				case "show":
					Show();
					break;
				default:
					Console.WriteLine("unknown command '" + line.Trim() + "'; " + Help);
					break;
			}
		}
		catch (Exception e)
		{
			UnityEngine.Debug.Log(e);
		}
	}

	static VideoThemeSelecter ThemeButton(string theme)
	{
		// Only active selecters under the theme buttons' parent count, and names match without
		// regard to case, so theme rpg finds the RPG button.
		foreach (VideoThemeSelecter button in scene.capture.firstSelecter.transform.parent.GetComponentsInChildren<VideoThemeSelecter>(false))
		{
			if (button.theme.ToString().Equals(theme, StringComparison.OrdinalIgnoreCase))
				return button;
		}
		return null;
	}

	/// <summary>
	/// Prints the screen as text: every active Text, theme image and bar.
	/// </summary>
	static void Show()
	{
		Console.WriteLine("-- screen --");
		// Active objects only; each component prints at most one line, and an image with no
		// sprite, no fill type and full alpha prints nothing.
		foreach (MonoBehaviour c in scene.root.GetComponentsInChildren<MonoBehaviour>(false))
		{
			string value = null;
			if (c is Text)
				value = ((Text)c).text;
			else if (c is StatBar)
				value = "bar " + ((StatBar)c).fillAmount.ToString("0.00");
			else if (c is Bar)
				value = "level " + ((Bar)c).Fill + " of " + ((Bar)c).MaxValue;
			else if (c is Image)
			{
				var image = (Image)c;
				if (image.sprite != null)
					value = "[" + image.sprite.name + "]";
				else if (image.type == Image.Type.Filled)
					value = "fill " + image.fillAmount.ToString("0.00");
				else if (image.color.a < 1)
					value = "alpha " + image.color.a.ToString("0.00");
			}
			if (value != null)
				Console.WriteLine(c.transform.parent.name + "/" + c.name + ": " + value);
		}
	}
}
