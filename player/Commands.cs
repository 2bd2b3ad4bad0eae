// The player's command reader: the input a user gives the game (see README). The tests drive the
// game through it too.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

namespace Player
{
	public class Commands
	{
		public TextWriter Out = Console.Out;
		public bool Quit;

		// How "wait" lets the game run; the player waits in real time.
		public Action<float> Wait = seconds => Engine.RunSeconds(seconds);

		public void Execute(string line)
		{
			// Splits on spaces and drops empty words; a blank line or one whose first word starts
			// with # does nothing.
			string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#"))
				return;
			// Joins the words from index from with single spaces, so "type A 2 hello   world"
			// passes "hello world" and runs of spaces collapse.
			string rest(int from) => string.Join(" ", words.Skip(from));
			switch (words[0])
			{
			case "tap":
				WithObject(words, 2, go => Engine.Tap(go));
				break;
			case "send":
				// The argument is optional: "send A M" passes null, and "send A M x y" passes "x
				// y".
				WithObject(words, 3, go => Engine.Send(go, words[2], words.Length > 3 ? rest(3) : null));
				break;
			case "type":
				// int.Parse throws FormatException when N is not a whole number.
				WithObject(words, 3, go => Engine.Type(go, int.Parse(words[2]), rest(3)));
				break;
			case "keyboard":
				if (!Engine.Keyboard(rest(1)))
					Out.WriteLine("no keyboard is open");
				break;
			case "back":
				Engine.Back();
				break;
			case "wait":
				// The default is one second; the invariant culture means "0.5" reads the same in
				// every locale.
				Wait(float.Parse(words.Length > 1 ? words[1] : "1", CultureInfo.InvariantCulture));
				break;
			case "list":
				Out.Write(List());
				break;
			case "quit":
				Quit = true;
				break;
			default:
				Out.WriteLine("unknown command: " + words[0] + " (tap, send, type, keyboard, back, wait, list, quit)");
				break;
			}
		}

		private void WithObject(string[] words, int needed, Action<GameObject> act)
		{
			// needed counts the command word too, so tap needs 2 words and send or type need 3;
			// the word count is checked before the object is looked up.
			if (words.Length < needed)
			{
				Out.WriteLine("usage: tap OBJECT | send OBJECT METHOD [ARG] | type OBJECT N TEXT");
				return;
			}
			GameObject go = Engine.Find(words[1]);
			if (go == null)
				Out.WriteLine("no active object " + words[1]);
			else
				act(go);
		}

		// The screen: every active object, its components and what it shows.
		public static string List()
		{
			StringBuilder sb = new StringBuilder();
			foreach (GameObject go in Engine.Objects.Where(o => o.activeInHierarchy))
			{
				Component[] comps = go.GetComponents<Component>();
				sb.Append(Engine.PathOf(go)).Append(" [");
				// Transform, Animation and MeshRenderer names are left out of the brackets, but
				// Shows still runs over every component.
				sb.Append(string.Join(" ", comps.Where(c => !(c is Transform) && !(c is Animation) && !(c is MeshRenderer)).Select(c => c.GetType().Name)));
				sb.Append(']');
				foreach (Component c in comps)
					sb.Append(Shows(c));
				sb.AppendLine();
			}
			return sb.ToString();
		}

		private static string Shows(Component c)
		{
			// The first matching case wins, so each component adds at most one fragment.
			switch (c)
			{
			case SpriteText t:
				// Newlines are shown as \n, so each object stays on one output line.
				return t.IsHidden() ? " (hidden)" : (t.Text.Length > 0 ? " \"" + t.Text.Replace("\n", "\\n") + "\"" : "");
			case UIStateToggleBtn toggle:
				return " state=" + toggle.StateNum + (toggle.IsHidden() ? " (hidden)" : "");
			case UIButton b:
				return (b.IsHidden() ? " (hidden)" : "") + (b.controlState == UIButton.CONTROL_STATE.DISABLED ? " (disabled)" : "") + (b.methodToInvoke.Length > 0 ? " -> " + b.methodToInvoke : "");
			case UISlider s:
				// Two decimals in the invariant culture: 0.5 prints as value=0.50.
				return " value=" + s.Value.ToString("0.00", CultureInfo.InvariantCulture);
			case AutoSpriteBase anim:
				return anim.IsHidden() ? " (hidden)" : " anim=" + anim.currentAnim + ":" + anim.currentFrame;
			case SpriteRoot sprite:
				return sprite.IsHidden() ? " (hidden)" : "";
			case AudioSource audio:
				return audio.isPlaying ? " playing " + audio.clip.name : "";
			default:
				return "";
			}
		}
	}
}
