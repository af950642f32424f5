/*
 * Tests two readers: a NaturalSpline built through five 3D points, checked segment by segment, and
 * a maParser that finds each named light's colour and range in a Maya ASCII text written to the
 * test data folder.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class PartialHalvesTests {
	[Fact]
	public void NaturalSplinePassesThroughItsPointsWithAContinuousSlopeAndFreeEnds() {
		Vector3[] pts = { new Vector3(0, 0, 0), new Vector3(1, 2, 0), new Vector3(3, 3, 1), new Vector3(4, 0, 2), new Vector3(6, 1, 0) };
		NaturalSpline spline = new NaturalSpline(pts);
		// Segment i runs from pts[i] at t = 0 to pts[i + 1] at t = 1, so five points make four
		// segments.
		for (int i = 0; i < pts.Length - 1; i++) {
			Assert.True((spline.Interp(i, 0f) - pts[i]).magnitude < 1e-4f);
			Assert.True((spline.Interp(i, 1f) - pts[i + 1]).magnitude < 1e-4f);
		}
		// At each inner joint, segment i's slope at its end must equal segment i + 1's slope at
		// its start.
		for (int i = 0; i < pts.Length - 2; i++)
			Assert.True((spline.Velocity(i, 1f) - spline.Velocity(i + 1, 0f)).magnitude < 1e-4f);
		// Natural ends: the second derivative is zero at the first point and at the last.
		Assert.True(spline.Acceleration(0, 0f).magnitude < 1e-4f);
		Assert.True(spline.Acceleration(pts.Length - 2, 1f).magnitude < 1e-4f);
	}

	// Two lights as Maya writes them (transform, then its light shape); a third transform that is no light.
	[Fact]
	public void MaParserReadsTheColourAndRangeOfEachLightOfAMayaAsciiFile() {
		string path = Path.Combine(Fresh.Start(), "LavaRoomA_Lights.ma");
		File.WriteAllText(path,
			"//Maya ASCII 8.5 scene\nrequires maya \"8.5\";\ncurrentUnit -l centimeter -a degree -t film;\n" +
			"createNode transform -s -n \"persp\";\n\tsetAttr \".t\" -type \"double3\" 28 21 28 ;\n" +
			"createNode transform -n \"aLavaLight0\";\n\tsetAttr \".t\" -type \"double3\" 247.7 0 107.2 ;\n" +
			"\taddAttr -ci true -sn \"range\" -ln \"range\" -at \"double\";\n\tsetAttr \".range\" 3.33;\n" +
			"createNode pointLight -n \"aLavaLightShape0\" -p \"aLavaLight0\";\n\tsetAttr -k off \".v\";\n" +
			"\tsetAttr \".cl\" -type \"float3\" 1 0.502 0 ;\n\tsetAttr \".in\" 3;\n" +
			"createNode transform -n \"aLavaLight1\";\ncreateNode pointLight -n \"aLavaLightShape1\" -p \"aLavaLight1\";\n" +
			"\tsetAttr \".cl\" -type \"float3\" 0.25 0.5 -0.0 ;\n\tsetAttr \".range\" 12;\n// End of LavaRoomA_Lights.ma\n");
		maParser parser = new maParser(File.ReadAllText(path));
		Color color;
		float range;
		// aLavaLight0's colour is set on its light shape (parented by -p) and its range on the
		// transform.
		Assert.True(parser.GetData("aLavaLight0", out color, out range));
		Assert.Equal(1f, color.r, 4);
		Assert.Equal(0.502f, color.g, 4);
		Assert.Equal(0f, color.b, 4);
		Assert.Equal(3.33f, range, 4);
		// aLavaLight1's colour and range are both set on its shape node.
		Assert.True(parser.GetData("aLavaLight1", out color, out range));
		Assert.Equal(0.25f, color.r, 4);
		Assert.Equal(12f, range, 4);
		// No node of that name is in the text, so GetData returns false.
		Assert.False(parser.GetData("aLavaLight2", out color, out range));
	}
}
