/*
 * Builds an alias table once from a set of weights, so each draw afterwards costs one random slot
 * plus one random coin flip. Each AliasEntry holds the slot's own index, the index it falls back
 * to, and the chance of keeping its own.
 */
using UnityEngine;

public struct AliasEntry
{
	public int index, alias;
	public float prob;
	public AliasEntry (int newIndex, int newAlias, float newProb)
	{
		index = newIndex;
		alias = newAlias;
		prob = newProb;
	}
}

public class FastSample
{
	AliasEntry[] table;
	
	// Vose's alias method: each entry keeps its own index with probability prob, else gives its alias
	public FastSample(float[] weights)
	{
		int n = weights.Length;
		table = new AliasEntry[n];
		
		float sum = 0;
		for (int i = 0; i < n; i++)
			sum += weights[i];
		
		float[] scaled = new float[n];
		int[] small = new int[n], large = new int[n];
		int numSmall = 0, numLarge = 0;
		for (int i = 0; i < n; i++)
		{
			// Scaling makes the average weight 1. For weights {1,3}: sum 4, n 2, so scaled is
			// {0.5,1.5}. Slot 0 becomes (0, alias 1, 0.5), and slot 1 drops to 1 and keeps itself,
			// giving P(0) = 0.25 and P(1) = 0.75.
			scaled[i] = weights[i] * n / sum;
			if (scaled[i] < 1)
				small[numSmall++] = i;
			else
				large[numLarge++] = i;
		}
		
		while (numSmall > 0 && numLarge > 0)
		{
			int s = small[--numSmall], l = large[--numLarge];
			table[s] = new AliasEntry(s, l, scaled[s]);
			// The large entry gives up the share the small one lacked, then goes back into
			// whichever list it now belongs to.
			scaled[l] = (scaled[l] + scaled[s]) - 1;
			if (scaled[l] < 1)
				small[numSmall++] = l;
			else
				large[numLarge++] = l;
		}
		
		// what is left is full, up to rounding
		while (numLarge > 0)
		{
			int l = large[--numLarge];
			table[l] = new AliasEntry(l, l, 1);
		}
		while (numSmall > 0)
		{
			int s = small[--numSmall];
			table[s] = new AliasEntry(s, s, 1);
		}
	}
	
	public int Sample()
	{
		// The integer overload of Random.Range excludes the upper bound, so i can reach any slot.
		int i = Random.Range(0, table.Length);
		
		if (Random.value < table[i].prob)
			return table[i].index;
		else
			return table[i].alias;
	}
	
	// sample multiple elements at once
	public int[] Sample(int howMany)
	{
		// Each element is drawn the same way as in Sample(), independently, so duplicates can
		// occur.
		int[] array = new int[howMany];
		
		for (int i = 0; i < howMany; i++)
		{
			int idx = Random.Range(0, table.Length);
			
			if (Random.value < table[idx].prob)
				array[i] = table[idx].index;
			else
				array[i] = table[idx].alias;
		}
		return array;
	}
}
