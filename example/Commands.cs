/*
 * Runs one typed line against the live scene: its first word picks a command and the rest are its
 * arguments. Call reaches a game script's method by reflection, trigger fakes a touch by sending
 * OnTriggerEnter, key and wait drive Engine's frames, and show prints the tree of active objects.
 * Call, Trigger and Show find objects through Active's depth-first walk of the roots.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The typed commands: call, trigger, key, wait and show.</summary>
public static class Commands
{
	public static void Run(string line)
	{
		// Repeated spaces give no empty words, so a blank line has no first word and hits the null
		// case.
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try
		{
			switch (words.FirstOrDefault())
			{
				case null: break;
				case "call": Call(words[1], words[2], words.Skip(3).Select(Parse).ToArray()); break;
				case "trigger": Trigger(words[1], words[2]); break;
				// GetKeyDown sees the press only in the next frame, so a wait must follow it; wait
				// 0 runs exactly one frame.
				case "key": Engine.Press(Enum.Parse<KeyCode>(words[1])); break;
				// Seconds become frames of Engine.Step, at least one: wait 0.5 runs 25 frames.
				case "wait": Engine.Run(double.Parse(words[1], CultureInfo.InvariantCulture)); break;
				case "show": Show(); break;
				default: Console.WriteLine("Commands: call <Component> <method> [args], trigger <object> <tag>, key <KeyCode>, wait <seconds>, show"); break;
			}
		}
		catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
		{
			// Missing words, bad numbers and unknown key names land here.
			Console.WriteLine("Can't read: " + line);
		}
	}

	// Invokes a public method of the game's own scripts as a button or an event does: on the first active component
	// of that type, or on the class itself for a static method.
	static void Call(string typeName, string methodName, object[] args)
	{
		if (methodName == "PurchaseSuccessful")
		{
			Console.WriteLine("Only the store answers PurchaseSuccessful.");
			return;
		}
		var type = typeof(Menus_Script_Handler).Assembly.GetType(typeName);
		// Only public methods are listed; among overloads, the first with the same parameter count
		// wins.
		var method = type?.GetMethods().FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
		// Static methods get no target; otherwise the target is the first component of that type
		// in Active's order.
		var target = method == null || method.IsStatic ? null : Active().Select(a => a.go.GetComponent(type)).FirstOrDefault(c => c != null);
		if (method == null || (target == null && !method.IsStatic))
		{
			Console.WriteLine(method == null ? $"No method {methodName} on {typeName}" : $"No active {typeName}");
			return;
		}
		try
		{
			// Each word is converted to its parameter's type, so 3, parsed as an int, becomes 3.0f
			// for a float parameter.
			var result = method.Invoke(target, args.Zip(method.GetParameters(), (a, p) => Convert.ChangeType(a, p.ParameterType, CultureInfo.InvariantCulture)).ToArray());
			// A returned IEnumerator runs as a coroutine on the target over later frames.
			if (result is IEnumerator routine) ((MonoBehaviour)target).StartCoroutine(routine);
			else if (method.ReturnType != typeof(void)) Console.WriteLine(result);
		}
		catch (TargetInvocationException e)
		{
			Console.WriteLine("Exception: " + e.InnerException);
		}
	}

	/// <summary>
	/// Tried in order: 3 is an int, 2.5 a float, True a bool, and anything else stays text.
	/// </summary>
	static object Parse(string word) =>
		int.TryParse(word, out var i) ? i
		: float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f
		: bool.TryParse(word, out var b) ? b
		: word;

	// The active object tagged <tag> that has a collider touches the active object named <object>.
	static void Trigger(string name, string tag)
	{
		var toucher = Active().Select(a => a.go).FirstOrDefault(g => g.CompareTag(tag) && g.GetComponent<Collider>() != null);
		var touched = GameObject.Find(name);
		if (toucher == null || touched == null) Console.WriteLine($"No active object named {name} and one tagged {tag}");
		else touched.SendMessage("OnTriggerEnter", toucher.GetComponent<Collider>());
	}

	static void Show()
	{
		if (Time.timeScale != 1) Console.WriteLine("time scale " + Time.timeScale);
		foreach (var (go, depth) in Active())
		{
			var text = go.GetComponent<Text>();
			var image = go.GetComponent<Image>();
			var animator = go.GetComponent<Animator>();
			var player = go.GetComponent<vThirdPersonController>();
			var weapon = go.GetComponent<vShooterWeapon>();
			var button = go.GetComponent<Button>();
			Console.WriteLine(new string(' ', 2 * depth) + go.name + (text != null ? $" \"{text.text}\"" : "")
				+ (image != null && image.sprite != null ? $" (sprite {image.sprite.name})" : "")
				+ (animator != null && animator.enabled ? " (animating)" : "")
				+ (player != null ? $" (health {player.currentHealth}/{player.maxHealth}, stamina {player.currentStamina}/{player.maxStamina})" : "")
				+ (weapon != null ? $" (ammo {weapon.ammo})" : "")
				+ (button != null && !button.interactable ? " [not interactable]" : ""));
		}
	}

	static IEnumerable<(GameObject go, int depth)> Active() => Engine.Roots.ToList().SelectMany(r => Active(r.transform, 0));

	/// <summary>
	/// An inactive object hides its whole subtree, so only objects active in the hierarchy are
	/// yielded, parents before children.
	/// </summary>
	static IEnumerable<(GameObject go, int depth)> Active(Transform t, int depth) =>
		!t.gameObject.activeSelf ? Enumerable.Empty<(GameObject, int)>()
		: new[] { (t.gameObject, depth) }.Concat(Enumerable.Range(0, t.childCount).SelectMany(i => Active(t.GetChild(i), depth + 1)));
}
