/*
 * Saves an encrypted TestDynamic, then loads that key as TestDynamic2, which shares only the field
 * aaa with it, and logs all three of its fields to see what a type mismatch yields.
 */
using UnityEngine;

public class PlayerPrefsXDemo2 : MonoBehaviour
{
	void Start()
	{
		TestDynamic testDynamic = new TestDynamic();
		// A fresh instance is saved, not testDynamic, but both hold the default "456".
		PlayerPrefsX.SetClassEncrypt<TestDynamic>("TestChangeClass", new TestDynamic());
		Debug.Log(testDynamic.aaa);

		TestDynamic2 testDynamic2 = PlayerPrefsX.GetClassDecrypt<TestDynamic2>("TestChangeClass");
		Debug.Log(testDynamic2.aaa);
		Debug.Log(testDynamic2.vvv);
		Debug.Log(testDynamic2.ggg);
	}
}

public class TestDynamic
{
	public string aaa = "456";
}

public class TestDynamic2
{
	public string aaa = "123";
	public int vvv = 777;
	public double ggg = 777.34d;
}
