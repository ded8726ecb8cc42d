/*
 * Holds two serializable values; the parameterless constructor sets both to defaults.
 */
using System;

[Serializable]
public class Tuple<T, R> {
	
	public T one;
	public R two;
	
	public Tuple (T one, R two) {
		this.one = one;
		this.two = two;
	}

	public Tuple () {
		one = default(T);
		two = default(R);
	}
	
}
