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
	
	public int Sample()
	{
		int i = Random.Range(0, table.Length);
		
		if (Random.value < table[i].prob)
			return table[i].index;
		else
			return table[i].alias;
	}
	
	// sample multiple elements at once
	public int[] Sample(int howMany)
	{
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
