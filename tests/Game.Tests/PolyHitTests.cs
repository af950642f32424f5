using UnityEngine;
using Xunit;

public class PolyHitTests {
	// A 2x2 square given clockwise: with normals out, a line from inside hits the wall it reaches and misses
	// when it stops short; with normals in, the same line is culled and only a line from outside hits.
	[Fact]
	public void PolyHitLineHitsAndMissesAPolygonBuiltFromCornerPoints() {
		Vector2[] corners = { new Vector2(0, 0), new Vector2(0, 2), new Vector2(2, 2), new Vector2(2, 0) };
		PolyHit walls = new PolyHit(false, corners);
		Vector2 hit;
		Assert.Equal(4, walls.Count);
		Assert.Equal(new Vector2(0, 2), walls[1]);
		Assert.True(walls.HitByLine(new Vector2(1, 1), new Vector2(2, 0), out hit));
		Assert.Equal(2f, hit.x, 4);
		Assert.Equal(1f, hit.y, 4);
		Assert.False(walls.HitByLine(new Vector2(1, 1), new Vector2(0.5f, 0), out hit));

		PolyHit inward = new PolyHit(true, corners);
		Assert.False(inward.HitByLine(new Vector2(1, 1), new Vector2(2, 0), out hit));
		Assert.True(inward.HitByLine(new Vector2(3, 1), new Vector2(-1.5f, 0), out hit));
		Assert.Equal(2f, hit.x, 4);
	}
}
