/*
 * Turns text commands into simulated input and engine frames. Run calls Start once, then runs one
 * command for each input line until the input ends or EngineHost.quitRequested is set. Each
 * command drives EngineHost finger, mouse and key state and steps frames. After any command except
 * "show" and an unknown command, ten settle frames follow. Tap and drag project objects to the
 * screen through the first orthographic camera. They also send Unity's mouse messages straight to
 * the object.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Turns typed commands into frames, touches, taps and keys, as the device would.
/// </summary>
public static class Shell
{
	/// <summary>
	/// The number of frames stepped after each command, so its effects show before the next line.
	/// </summary>
	const int settleFrames = 10;

	/// <summary>Registers the scenes and plays the first frame of the boot scene.</summary>
	public static void Start()
	{
		Scenes.Register();
		Application.LoadLevel("Boot");
		EngineHost.Step();
	}

	public static void Run(TextReader input, TextWriter output)
	{
		Start();
		string line;
		// The quit flag is checked before each read, so lines after a quit are never read.
		while (!EngineHost.quitRequested && (line = input.ReadLine()) != null)
			Execute(line, output);
	}

	public static void Execute(string line, TextWriter output)
	{
		string[] a = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0) return;
		switch (a[0])
		{
			case "tap":
				// GameObject.Find returns only active objects, so hidden panels print "no active
				// NAME".
				GameObject go = GameObject.Find(a[1]);
				if (!go) { output.WriteLine("no active " + a[1]); return; }
				// The finger is placed on the object's screen point. The object gets the down, up
				// and click messages directly, the engine steps one frame, and then the finger
				// lifts.
				EngineHost.Finger(0, ScreenPoint(go));
				foreach (string message in new[] { "OnMouseDown", "OnMouseUp", "OnMouseUpAsButton" })
					go.SendMessage(message, null, SendMessageOptions.DontRequireReceiver);
				EngineHost.Step();
				EngineHost.Finger(0, null);
				break;
			case "hold":
				// The form is "hold X Y SECONDS": finger 0 stays at a fixed screen point while the
				// engine runs that long.
				EngineHost.Finger(0, new Vector2(F(a[1]), F(a[2])));
				EngineHost.Run(F(a[3]));
				EngineHost.Finger(0, null);
				break;
			case "swipe":
				// The form is "swipe X1 Y1 X2 Y2 SECONDS". It steps frames + 1 times, from t = 0
				// to t = 1, with at least one frame. At five frame times, for example, the finger
				// visits t = 0, 0.2, 0.4, 0.6, 0.8 and 1.
				int frames = Math.Max(1, (int)(F(a[5]) / EngineHost.FrameTime));
				for (int i = 0; i <= frames; i++)
				{
					float t = (float)i / frames;
					EngineHost.Finger(0, new Vector2(F(a[1]) + (F(a[3]) - F(a[1])) * t, F(a[2]) + (F(a[4]) - F(a[2])) * t));
					EngineHost.Step();
				}
				EngineHost.Finger(0, null);
				break;
			case "drag":
				GameObject knob = GameObject.Find(a[1]);
				if (!knob) { output.WriteLine("no active " + a[1]); return; }
				Vector3 p = ScreenPoint(knob);
				EngineHost.MousePosition(p);
				knob.SendMessage("OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
				for (int i = 0; i < 5; i++)
				{
					// The form is "drag NAME DX". The mouse moves in five equal x steps, so a DX
					// of 100 moves it 20 per frame, with OnMouseDrag after each step.
					p.x += F(a[2]) / 5;
					EngineHost.MousePosition(p);
					EngineHost.Step();
					knob.SendMessage("OnMouseDrag", null, SendMessageOptions.DontRequireReceiver);
				}
				knob.SendMessage("OnMouseUp", null, SendMessageOptions.DontRequireReceiver);
				break;
			case "key":
				// The name must match a KeyCode member, such as Escape.
				EngineHost.KeyDown((KeyCode)Enum.Parse(typeof(KeyCode), a[1]));
				break;
			case "wait":
				EngineHost.Run(F(a[1]));
				break;
			case "net":
				// Any word other than "off" sets the network to reachable.
				Application.internetReachability = a[1] == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
				break;
			case "answer":
				com.zemariamm.appirater.AppiraterBase.Answer(a[1]);
				break;
			case "show":
				Show(output);
				return;
			default:
				output.WriteLine("unknown command: " + line);
				return;
		}
		for (int i = 0; i < settleFrames && !EngineHost.quitRequested; i++) EngineHost.Step();
	}

	/// <summary>
	/// Invariant culture makes "0.5" parse the same under every system locale.
	/// </summary>
	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static Vector3 ScreenPoint(GameObject go)
	{
		// In an arena only InterfaceCamera is orthographic. First throws if a scene has no
		// orthographic camera.
		Camera cam = UnityEngine.Object.FindObjectsOfType<Camera>().First(c => c.orthographic);
		return cam.WorldToScreenPoint(go.transform.position);
	}

	/// <summary>
	/// The screen: the scene's name, each active text as "NAME: text", each tappable button as "[NAME]".
	/// </summary>
	public static void Show(TextWriter output)
	{
		output.WriteLine("== " + Application.loadedLevelName);
		// FindObjectsOfType returns only active objects, so hidden texts are not listed. Newlines
		// become spaces, so each text prints on one line.
		foreach (TextMesh text in UnityEngine.Object.FindObjectsOfType<TextMesh>())
			output.WriteLine(text.name + ": " + text.text.Replace("\n", " "));
		foreach (BoolButton button in UnityEngine.Object.FindObjectsOfType<BoolButton>().Where(b => b.enabled))
			output.WriteLine("[" + button.name + "]");
	}
}
