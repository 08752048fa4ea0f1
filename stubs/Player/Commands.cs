// The Player's commands: wait, tap, op, drag, key escape, pause/resume, set, show, quit. Each runs the
// frames it needs on the frame clock; `show` returns the screen as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using BrinoRel.UI.Component;
using BrinoRel.UI.Component.D;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Player
{
	public static class Commands
	{
		public static string Run(string line)
		{
			var w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w[0].StartsWith("#")) return "";
			try
			{
				switch (w[0])
				{
					case "wait": EngineLoop.Run(F(w[1])); return "";
					case "tap": return Tap(w[1], w.Length > 2 ? F(w[2]) : 0f);
					case "op": return Op(w[1], w[2], w.Skip(3));
					case "drag": Drag(new Vector3(F(w[1]), F(w[2])), new Vector3(F(w[3]), F(w[4])), w.Length > 5 ? F(w[5]) : 0.5f); return "";
					case "key" when w[1] == "escape": Input.PressKey(KeyCode.Escape); EngineLoop.Frame(); return "";
					case "pause": EngineLoop.Broadcast("OnApplicationPause", true); EngineLoop.Frame(); return "";
					case "resume": EngineLoop.Broadcast("OnApplicationPause", false); EngineLoop.Frame(); return "";
					case "set": return Set(w[1], string.Join(" ", w.Skip(2)));
					case "show": return Show(w.Length > 1 ? w[1] : null);
					case "quit": Application.Quit(); EngineLoop.Frame(); return "";
				}
			}
			catch (IndexOutOfRangeException) { }
			catch (FormatException) { }
			return $"! usage: wait S | tap NAME [S] | op NAME OP [k=v...] | drag X1 Y1 X2 Y2 [S] | key escape | pause | resume | set NAME VALUE | show [NAME] | quit\n";
		}

		private static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

		/// <summary>The active object of that name, buttons first; "A/B" is an object B somewhere under A.</summary>
		public static GameObject Find(string name)
		{
			var path = name.Split('/');
			var all = EngineLoop.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(g => g.name == path[^1] && Under(g.transform, path, path.Length - 2)).ToList();
			return all.FirstOrDefault(g => g.GetComponent<UnityEngine.UI.Button>() != null) ?? all.FirstOrDefault();
		}

		private static bool Under(Transform t, string[] path, int i)
		{
			if (i < 0) return true;
			for (var p = t.parent; p != null; p = p.parent)
				if (p.gameObject.name == path[i] && Under(p, path, i - 1)) return true;
			return false;
		}

		// A tap: pointer down, held for `hold` seconds of frames (at least one), pointer up, click.
		private static string Tap(string name, float hold = 0f)
		{
			var go = Find(name);
			if (go == null) return $"! no active object named {name}\n";
			var button = go.GetComponent<UnityEngine.UI.Button>();
			var screen = Camera.main != null ? Camera.main.WorldToScreenPoint(go.transform.position) : go.transform.position;
			Input.SetMousePosition(screen);
			Input.PressMouseButton(0);
			EventSystem.PointerOverUI = button != null;
			var data = new PointerEventData(EventSystem.current);
			foreach (var h in go.GetComponents<IPointerDownHandler>()) h.OnPointerDown(data);
			for (int i = Math.Max(1, (int)Math.Round(hold / EngineLoop.FrameSeconds)); i > 0 && !EngineLoop.HasQuit; i--)
			{
				EngineLoop.Frame();
				EventSystem.PointerOverUI = button != null;
			}
			Input.ReleaseMouseButton(0);
			foreach (var h in go.GetComponents<IPointerUpHandler>()) h.OnPointerUp(data);
			try
			{
				// Invokes onClick directly if the object is still active after the pointer up; a
				// Unity Button would also need to be interactable, and would need to be pressed
				// and released under the pointer as found by the event system's raycast.
				if (button != null && go.activeInHierarchy) button.onClick.Invoke();
			}
			catch (Exception e)
			{
				// The listener's exception is logged, not passed on, so the Player's command loop
				// goes on. Unity's event system likewise logs such exceptions and carries on.
				Debug.LogError(e);
			}
			EngineLoop.Frame();
			return "";
		}

		private static string Op(string name, string op, IEnumerable<string> pairs)
		{
			var parent = Find(name);
			if (parent == null) return $"! no active object named {name}\n";
			var go = new GameObject("op:" + op);
			go.transform.SetParent(parent.transform, false);
			var button = go.AddComponent<IFUIButton>();
			button.ComponentParams = new List<IFBtnParam> { new IFBtnParam().PutValue("op", op) };
			foreach (var kv in pairs.Select(p => p.Split('=', 2)))
				button.ComponentParams.Add(new IFBtnParam().PutValue(kv[0], kv.Length > 1 ? kv[1] : ""));
			EngineLoop.Frame();
			string result = Tap(go.name);
			UnityEngine.Object.Destroy(go);
			EngineLoop.Frame();
			return result;
		}

		// A slider moved to the value, or the text typed into an input field.
		private static string Set(string name, string value)
		{
			var go = Find(name);
			var slider = go != null ? go.GetComponent<UnityEngine.UI.Slider>() : null;
			var input = go != null ? go.GetComponent<UnityEngine.UI.InputField>() : null;
			if (slider == null && input == null) return $"! no active slider or input field named {name}\n";
			if (slider != null) slider.value = F(value);
			else input.text = value;
			EngineLoop.Frame();
			return "";
		}

		// A finger on the phone's screen: a touch that Unity also reports as the mouse.
		private static void Drag(Vector3 from, Vector3 to, float seconds)
		{
			int frames = Math.Max(2, (int)(seconds / EngineLoop.FrameSeconds));
			Finger(from, TouchPhase.Began);
			Input.PressMouseButton(0);
			EngineLoop.Frame();
			for (int i = 1; i <= frames; i++)
			{
				Finger(Vector3.Lerp(from, to, (float)i / frames), TouchPhase.Moved);
				EngineLoop.Frame();
			}
			Finger(to, TouchPhase.Ended);
			Input.ReleaseMouseButton(0);
			EngineLoop.Frame();
		}

		private static void Finger(Vector3 at, TouchPhase phase)
		{
			Input.SetMousePosition(at);
			Input.AddTouch(new Touch { position = at, phase = phase });
		}

		/// <summary>The screen: the active objects under NAME (or every root) with their texts.</summary>
		public static string Show(string name)
		{
			var sb = new StringBuilder();
			var roots = name == null ? EngineLoop.Roots.Where(g => g.activeSelf) : new[] { Find(name) }.Where(g => g != null);
			foreach (var root in roots) Print(root.transform, 0, sb);
			return sb.Length > 0 ? sb.ToString() : $"! no active object named {name}\n";
		}

		private static void Print(Transform t, int depth, StringBuilder sb)
		{
			if (!t.gameObject.activeSelf) return;
			sb.Append(' ', depth * 2).Append(t.gameObject.name);
			foreach (var text in t.GetComponents<UnityEngine.UI.Text>()) if (!string.IsNullOrEmpty(text.text)) sb.Append(" \"").Append(text.text).Append('"');
			foreach (var text in t.GetComponents<TMPro.TMP_Text>()) if (!string.IsNullOrEmpty(text.text)) sb.Append(" \"").Append(text.text).Append('"');
			sb.Append('\n');
			foreach (Transform child in t) Print(child, depth + 1, sb);
		}
	}
}
