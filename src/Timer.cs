/*
 * A stopwatch on Time.time: it starts when made, Reset starts it again, StopwatchDone is true once
 * its length has passed, and GetNormalizedTime gives the elapsed part of the length, from 0 to 1.
 */
using UnityEngine;

public class Timer {
	private float length;
	private float startTime;

	public Timer(float length) {
		this.length = length;
		Reset();
	}

	public void Reset() {
		startTime = Time.time;
	}

	public bool StopwatchDone() {
		return Time.time - startTime >= length;
	}

	public float GetNormalizedTime() {
		return length > 0 ? Mathf.Clamp01((Time.time - startTime) / length) : 1f;
	}
}
