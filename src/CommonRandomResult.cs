/*
 * Draws random picks from weighted maps by building running totals of the positive weights and
 * taking, for each draw, the first key whose total exceeds a random value. The int overloads build
 * these totals and then pass them to the overload that takes totals directly, and Shuffle reorders
 * a copy of a list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;

public static class CommonRandomResult
{
	public static T[] GetRandomResult<T>(Dictionary<T, float> itemRates, int resultCount = 1)
	{
		Dictionary<T, float> itemSumRates = new Dictionary<T, float>();
		List<T> ret = new List<T>();

		float sumRate = 0;
		if (itemRates != null && itemRates.Count > 0)
		{
			foreach (var item in itemRates)
			{
				// Zero or negative weights are skipped, so those keys can never be picked.
				if (item.Value > 0)
				{
					sumRate += item.Value;
					itemSumRates.Add(item.Key, sumRate);
				}
			}

			for (int i = 0; i < resultCount; i++)
			{
				float rate = RNGCryptoServiceProviderExtensions.NextFloat();

				foreach (var item in itemSumRates)
				{
					// If no running total exceeds the draw, nothing is added, so the result can
					// hold fewer than resultCount items.
					if (item.Value > rate)
					{
						ret.Add(item.Key);
						break;
					}
				}
			}
		}

		return ret.ToArray();
	}

	/// <summary>
	/// Also hands back the running totals and their sum, which can be passed to the totals overload
	/// for further draws.
	/// </summary>
	public static T[] GetRandomResult<T>(Dictionary<T, int> itemWeightys, out Dictionary<T, int> itemSumWeightys, out int sumWeighty, int resultCount = 1)
	{
		itemSumWeightys = new Dictionary<T, int>();
		List<T> ret = new List<T>();

		sumWeighty = 0;
		if (itemWeightys != null && itemWeightys.Count > 0)
		{
			foreach (var item in itemWeightys)
			{
				if (item.Value > 0)
				{
					sumWeighty += item.Value;
					itemSumWeightys.Add(item.Key, sumWeighty);
				}
			}

			return GetRandomResult(itemSumWeightys, sumWeighty, resultCount);
		}

		return ret.ToArray();
	}

	public static T[] GetRandomResult<T>(Dictionary<T, int> itemWeightys, int resultCount = 1)
	{
		Dictionary<T, int> itemSumWeightys = new Dictionary<T, int>();
		List<T> ret = new List<T>();

		int sumWeighty = 0;
		if (itemWeightys != null && itemWeightys.Count > 0)
		{
			foreach (var item in itemWeightys)
			{
				if (item.Value > 0)
				{
					sumWeighty += item.Value;
					itemSumWeightys.Add(item.Key, sumWeighty);
				}
			}

			return GetRandomResult(itemSumWeightys, sumWeighty, resultCount);
		}

		return ret.ToArray();
	}

	public static T[] GetRandomResult<T>(Dictionary<T, int> itemSumWeightys, int sumWeighty, int resultCount = 1)
	{
		List<T> ret = new List<T>();

		if (itemSumWeightys != null && itemSumWeightys.Count > 0)
		{
			for (int i = 0; i < resultCount; i++)
			{
				// With weights A=2 and B=3 the totals are A=2 and B=5; a draw of 3 skips A because
				// 2>3 fails, and picks B.
				int weigth = RNGCryptoServiceProviderExtensions.Next(sumWeighty);

				foreach (var item in itemSumWeightys)
				{
					if (item.Value > weigth)
					{
						ret.Add(item.Key);
						break;
					}
				}
			}
		}

		return ret.ToArray();
	}

	public static List<T> Shuffle<T>(List<T> values, int runTimes = 1)
	{
		// Works on a copy, so the caller's list is left unchanged; each position i swaps with a
		// random index taken from Next(i, Count).
		List<T> ret = new List<T>(values);
		T t;
		int rnd;
		for (int t1 = 0; t1 < runTimes; t1++)
		{
			for (int i = 0; i < ret.Count; i++)
			{
				rnd = RNGCryptoServiceProviderExtensions.Next(i, ret.Count);
				if (i == rnd)
				{
					continue;
				}

				t = ret[i];
				ret[i] = ret[rnd];
				ret[rnd] = t;
			}
		}

		return ret;
	}
}
