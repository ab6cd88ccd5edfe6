// Replacement for the GoKit tween library, not the library: only the members that the scripts in
// src/ call, written from those calls. Go is a MonoBehaviour on an object that it makes on first
// use; each frame its Update moves every tween's target a step toward the end value.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GoEaseType { Linear, BackIn, BackOut }

public class Go : MonoBehaviour {

	public static GoEaseType defaultEaseType = GoEaseType.Linear;
	static Go runner;
	readonly List<GoTween> tweens = new List<GoTween> ();

	public static void addTween (GoTween tween) {
		if (runner == null) {
			runner = new GameObject ("Go").AddComponent<Go> ();
		}
		tween.from = tween.target.position;
		runner.tweens.Add (tween);
	}

	void Update () {
		foreach (GoTween tween in tweens.ToArray ()) {
			if (tween.Advance (Time.deltaTime)) {
				tweens.Remove (tween);
			}
		}
	}
}

public class AbstractGoTween { }

public class GoTweenConfig {

	internal Vector3 end;

	// Every object is a root in the engine stand-in, so both name the same value.
	public GoTweenConfig localPosition (Vector3 end) {
		this.end = end;
		return this;
	}

	public GoTweenConfig position (Vector3 end) {
		this.end = end;
		return this;
	}
}

public class GoTween : AbstractGoTween {

	const float overshoot = 1.70158f;
	internal readonly Transform target;
	internal Vector3 from;
	readonly float duration;
	readonly Vector3 end;
	readonly GoEaseType ease = Go.defaultEaseType;
	readonly Action<AbstractGoTween> onComplete;
	float elapsed;

	public GoTween (Transform target, float duration, GoTweenConfig config, Action<AbstractGoTween> onComplete = null) {
		this.target = target;
		this.duration = duration;
		this.end = config.end;
		this.onComplete = onComplete;
	}

	/// <summary>
	/// Moves the target to its eased place after deltaTime more; true once it has landed on the end
	/// value and onComplete has run.
	/// </summary>
	internal bool Advance (float deltaTime) {
		elapsed += deltaTime;
		bool done = elapsed >= duration - 0.0001f;
		float t = done ? 1 : elapsed / duration;
		if (ease == GoEaseType.BackIn) {
			t = t * t * ((overshoot + 1) * t - overshoot);
		} else if (ease == GoEaseType.BackOut) {
			t -= 1;
			t = t * t * ((overshoot + 1) * t + overshoot) + 1;
		}
		target.position = done ? end : from + (end - from) * t;
		if (done && onComplete != null) {
			onComplete (this);
		}
		return done;
	}
}
