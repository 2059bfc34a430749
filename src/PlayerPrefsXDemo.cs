/*
 * Reads typed values through PlayerPrefsX with fallbacks and prints them. It then saves a default
 * Test both plainly and encrypted, loads each back under its own key and prints every field.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PlayerPrefsXDemo : MonoBehaviour
{
	void Start()
	{
		print(PlayerPrefsX.GetInt("TestInt", 87));
		print(PlayerPrefsX.GetBool("TestBool", true));
		print(PlayerPrefsX.GetFloat("TestFloat", 123.123f));
		print(PlayerPrefsX.GetDouble("TestDouble", 123.12311111111133d));
		print(PlayerPrefsX.GetString("TestString", "777"));

		PlayerPrefsX.SetClass<Test>("TestClass", new Test());
		Test loaded = PlayerPrefsX.GetClass<Test>("TestClass");   
		print(loaded.test1);
		print(loaded.test2);
		print(loaded.test3);
		print(loaded.test4);
		// Indexing with key 0 throws KeyNotFoundException if the loaded dictionary lacks that
		// entry.
		print(loaded.test5[0]);

		PlayerPrefsX.SetClassEncrypt<Test>("TestClassEncrypt", new Test());
		Test decrypted = PlayerPrefsX.GetClassDecrypt<Test>("TestClassEncrypt");
		print(decrypted.test1);
		print(decrypted.test2);
		print(decrypted.test3);
		print(decrypted.test4);
		print(decrypted.test5[0]);
	}
}
[Serializable]
public class Test
{
	public int test1 = 123;
	public float test2 = 0.33f;
	public double test3 = 0.11d;
	public string test4 = "99999";
	public Dictionary<int, string> test5 = new Dictionary<int, string>();
	public Test()
	{
		// Seeds key 0 so that a freshly built Test has the entry printed in Start.
		test5.Add(0, "0");
	}
}
