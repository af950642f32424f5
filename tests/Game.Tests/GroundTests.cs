using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class GroundTests {
	// The program's start on the "FEB REDO" kernel: a white splash frame, then the asset server can't be reached
	// (its host is not this machine), and the kernel's fatal error quits.
	[Fact]
	public void KernelShowsItsSplashScreenThenQuitsWhenTheSplashArtCannotBeDownloaded() {
		string output = Fresh.Play("Kernel", "frames 2\nscreen\nframes 120\n");
		Assert.Contains("[level] Kernel", output);
		Assert.Contains("gl \"\" at (0,", output);
		Assert.EndsWith("[quit]" + System.Environment.NewLine, output);
		string log = File.ReadAllText(Path.Combine(Engine.DataPath, "..", "errors_game.txt"));
		Assert.Contains("FATAL ERROR in L1_PregameSplash", log);
	}

	// A 5x5 grid with a wall in column 2 that is open only at the top row.
	class Grid : AStarExpander {
		public int[] Expand(int cell) {
			List<int> next = new List<int>();
			int x = cell % 5, y = cell / 5;
			int[][] steps = { new[] { 1, 0 }, new[] { -1, 0 }, new[] { 0, 1 }, new[] { 0, -1 } };
			foreach (int[] s in steps) {
				int nx = x + s[0], ny = y + s[1];
				if (nx < 0 || ny < 0 || nx > 4 || ny > 4 || (nx == 2 && ny < 4)) continue;
				next.Add(ny * 5 + nx);
			}
			return next.ToArray();
		}
		public float EstDistance(int a, int b) { return Mathf.Abs(a % 5 - b % 5) + Mathf.Abs(a / 5 - b / 5); }
	}

	[Fact]
	public void AStarFindsTheShortestPathAroundAWall() {
		AStar search = new AStar(new Grid());
		search.Init(0, 4);
		search.WorkCycle(100);
		Assert.True(search.found);
		Assert.Equal(13, search.Count);
		Assert.Equal(0, search[0]);
		Assert.Equal(22, search[6]);
		Assert.Equal(4, search[12]);
	}

	[Fact]
	public void AStarIsExhaustedWhenTheTargetIsWalledOff() {
		AStar search = new AStar(new Grid());
		search.Init(0, 12);
		search.WorkCycle(10000);
		Assert.False(search.found);
		Assert.True(search.exhausted);
	}

	[Fact]
	public void BSplineIsContinuousAcrossSegmentsAndItsVelocityIsItsSlope() {
		Vector3[] pts = { new Vector3(0, 0, 0), new Vector3(1, 2, 0), new Vector3(3, 3, 1), new Vector3(4, 0, 2), new Vector3(6, 1, 0) };
		Assert.True((BSpline.Interp(pts, 0f) - (pts[0] + 4 * pts[1] + pts[2]) / 6f).magnitude < 1e-5f);
		Assert.True((BSpline.Interp(pts, 0.4999f) - BSpline.Interp(pts, 0.5f)).magnitude < 1e-3f);
		float h = 1e-3f;
		Vector3 slope = (BSpline.Interp(pts, 0.3f + h) - BSpline.Interp(pts, 0.3f - h)) / (2 * h) / 2f;
		Assert.True((BSpline.Velocity(pts, 0.3f) - slope).magnitude < 1e-2f);
	}
}
