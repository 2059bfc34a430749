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
		Test ddd = PlayerPrefsX.GetClass<Test>("TestClass");   
		print(ddd.test1);
		print(ddd.test2);
		print(ddd.test3);
		print(ddd.test4);
		// The indexer throws KeyNotFoundException if key 0 is absent.
		print(ddd.test5[0]);

		PlayerPrefsX.SetClassEncrypt<Test>("TestClassEncrypt", new Test());
		Test dd = PlayerPrefsX.GetClassDecrypt<Test>("TestClassEncrypt");
		print(dd.test1);
		print(dd.test2);
		print(dd.test3);
		print(dd.test4);
		print(dd.test5[0]);
	}
}
[Serializable]
public class Test
{
	/// <summary>
	/// These defaults give known values to print back.
	/// </summary>
	public int test1 = 123;
	public float test2 = 0.33f;
	public double test3 = 0.11d;
	public string test4 = "99999";
	public Dictionary<int, string> test5 = new Dictionary<int, string>();
	public Test()
	{
		// The constructor always adds key 0, so test5[0] below can be read; Add throws if the key
		// is already present.
		test5.Add(0, "0");
	}
}
