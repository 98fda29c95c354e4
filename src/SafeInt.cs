/*
 * Integer wrapper that stores its value shifted by a random offset from -1000 to 999 and subtracts
 * it on read; addition builds a new wrapper with a fresh offset.
 */
using UnityEngine;

public struct SafeInt {

	private int offset;
	private int value;

	public SafeInt(int value = 0) {
		offset = Random.Range(-1000, 1000);
		this.value = value + offset;
	}

	public int GetValue() {
		return value - offset;
	}

	public void SetValue(int value) {
		this.value = value + offset;
	}

	public void Dispose() {
		offset = 0;
		value = 0;
	}

	public override string ToString() {
		return GetValue().ToString();
	}

	public static SafeInt operator +(SafeInt f1, SafeInt f2) {
		return new SafeInt(f1.GetValue() + f2.GetValue());
	}
}
