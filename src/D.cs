/*
 * Fills inherited stats and its own mp with fixed starting values.
 */
using UnityEngine;
[System.Serializable]
public class D : B {
    public int mp;


	public D(){
		name = "Hero B";
		hp = 1970;
		level = 10;
		mp = 220;
	}
}
