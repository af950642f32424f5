using UnityEngine;
using Xunit;

public class FastSampleTests {
	// The prize and marker scatter (ExplodePrizeSet, MeshExplode) picks triangles by area: each index is drawn in
	// proportion to its weight, and a zero-area triangle never.
	[Fact]
	public void DrawsEachIndexInProportionToItsWeight() {
		float[] weights = { 1f, 0f, 3f, 6f, 2f };
		FastSample sample = new FastSample(weights);
		// A fixed seed keeps the counts the same on every run.
		Random.seed = 7;
		int draws = 6000;
		int[] counts = new int[weights.Length];
		for (int i = 0; i < draws; i++) counts[sample.Sample()]++;
		Assert.Equal(0, counts[1]);
		for (int i = 0; i < weights.Length; i++)
			Assert.InRange(counts[i] / (float)draws, weights[i] / 12f - 0.02f, weights[i] / 12f + 0.02f);
	}
}
