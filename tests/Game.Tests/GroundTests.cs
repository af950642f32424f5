using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class GroundTests {
	// The program's start on the "FEB REDO" kernel, with the asset server (stubs/Servers); returns the textures that its
	// splash screens show, in order, until it quits.
	static List<string> Kernel(string dataDir = null) {
		Fresh.Start(dataDir);
		Program.Start("Kernel");
		List<string> shown = new List<string>();
		// The 6000 frames cap a kernel that never quits; the quitRequested asserts then fail.
		for (int f = 0; f < 6000 && !Engine.quitRequested; f++) {
			Program.Frames(1);
			// The same texture is drawn every frame, so each is kept once, in the order it first
			// showed.
			foreach (DrawCall d in Engine.Drawn) if (d.text != "" && !shown.Contains(d.text)) shown.Add(d.text);
		}
		return shown;
	}
	static string Cache(string bundle) { return Path.Combine(Engine.DataPath, "..", "..", "cache2", bundle); }
	static string ErrorLog() { return File.ReadAllText(Path.Combine(Engine.DataPath, "..", "errors_game.txt")); }

	// L1_TimezAttack downloads the splash and font bundles into cache2 and checks them, shows its three splashes and
	// quits. On the next start a cached bundle whose trailer no longer matches its contents is fetched again, alone.
	[Fact]
	public void KernelFillsItsCacheShowsItsSplashesAndQuitsAndFetchesACorruptedBundleAgain() {
		using (TimezServers.Servers servers = OnlineTests.StartServers()) {
			string[] splashes = { "Presplash1Texture_V1(Clone)", "Presplash2Texture_V1(Clone)", "Presplash3aTexture_V1(Clone)" };
			Assert.Equal(splashes, Kernel());
			Assert.True(Engine.quitRequested);
			// Every bundle is fetched exactly once on an empty cache: 18 files from 18 requests.
			Assert.Equal(18, Directory.GetFiles(Cache("")).Length);
			Assert.Equal(18, servers.requests.Count);

			byte[] bundle = File.ReadAllBytes(Cache("Font_ArialNB16_V1.assetbundle"));
			// Flipping one bit makes the contents disagree with the trailer saved beside them.
			bundle[20] ^= 1;
			File.WriteAllBytes(Cache("Font_ArialNB16_V1.assetbundle"), bundle);
			// Passing DataPath starts again on the same data directory, so the first run's cache
			// is kept.
			Assert.Equal(splashes, Kernel(Engine.DataPath));
			Assert.Contains("asset re-download initiated: http://assets.example/OnlineAssetResources/Assets/Font_ArialNB16_V1.assetbundle", ErrorLog());
			// Only the corrupted bundle is fetched again; the other 17 come from cache2.
			Assert.Equal(19, servers.requests.Count);
			Assert.EndsWith("/Font_ArialNB16_V1.assetbundle", servers.requests[18]);
		}
	}

	// A bundle that the server can't give is reported by LM_ErrorManager, and the kernel ends after the first splash.
	[Fact]
	public void KernelEndsWhenTheServerCannotGiveABundle() {
		using (TimezServers.Servers servers = OnlineTests.StartServers()) {
			servers.assets.Lose("Presplash2Texture_V1.assetbundle");
			Assert.Equal(new string[] { "Presplash1Texture_V1(Clone)" }, Kernel());
			Assert.True(Engine.quitRequested);
			Assert.Contains("[FATAL ERROR in L1_PregameSplashManifest] - error downloading PRESPLASH2", ErrorLog());
		}
	}

	// A 5x5 grid with a wall in column 2 that is open only at the top row.
	class Grid : AStarExpander {
		public int[] Expand(int cell) {
			List<int> next = new List<int>();
			int x = cell % 5, y = cell / 5;
			int[][] steps = { new[] { 1, 0 }, new[] { -1, 0 }, new[] { 0, 1 }, new[] { 0, -1 } };
			foreach (int[] s in steps) {
				int nx = x + s[0], ny = y + s[1];
				// Column 2 is wall on rows 0 to 3; row 4 is its only gap.
				if (nx < 0 || ny < 0 || nx > 4 || ny > 4 || (nx == 2 && ny < 4)) continue;
				next.Add(ny * 5 + nx);
			}
			return next.ToArray();
		}
		/// <summary>
		/// Manhattan distance never overestimates with unit four-way steps, so the path found is a
		/// shortest one.
		/// </summary>
		public float EstDistance(int a, int b) { return Mathf.Abs(a % 5 - b % 5) + Mathf.Abs(a / 5 - b / 5); }
	}

	[Fact]
	public void AStarFindsTheShortestPathAroundAWall() {
		AStar search = new AStar(new Grid());
		search.Init(0, 4);
		search.WorkCycle(100);
		Assert.True(search.found);
		// From cell 0 at (0,0) to cell 4 at (4,0): 4 up, 4 across through the gap, 4 down makes 12
		// steps, 13 cells with both ends; the middle one, 22, is the gap at (2,4).
		Assert.Equal(13, search.Count);
		Assert.Equal(0, search[0]);
		Assert.Equal(22, search[6]);
		Assert.Equal(4, search[12]);
	}

	[Fact]
	public void AStarIsExhaustedWhenTheTargetIsWalledOff() {
		AStar search = new AStar(new Grid());
		// Cell 12 is (2,2), inside the wall: Expand never yields it, so the search runs out of
		// cells.
		search.Init(0, 12);
		search.WorkCycle(10000);
		Assert.False(search.found);
		Assert.True(search.exhausted);
	}

	[Fact]
	public void BSplineIsContinuousAcrossSegmentsAndItsVelocityIsItsSlope() {
		Vector3[] pts = { new Vector3(0, 0, 0), new Vector3(1, 2, 0), new Vector3(3, 3, 1), new Vector3(4, 0, 2), new Vector3(6, 1, 0) };
		// A uniform cubic B-spline starts its first segment at (p0 + 4 p1 + p2) / 6.
		Assert.True((BSpline.Interp(pts, 0f) - (pts[0] + 4 * pts[1] + pts[2]) / 6f).magnitude < 1e-5f);
		// With five points there are two segments, and t = 0.5 is their join.
		Assert.True((BSpline.Interp(pts, 0.4999f) - BSpline.Interp(pts, 0.5f)).magnitude < 1e-3f);
		float h = 1e-3f;
		// Velocity is taken per segment, and t spans two segments, so the slope in t is halved.
		Vector3 slope = (BSpline.Interp(pts, 0.3f + h) - BSpline.Interp(pts, 0.3f - h)) / (2 * h) / 2f;
		Assert.True((BSpline.Velocity(pts, 0.3f) - slope).magnitude < 1e-2f);
	}
}
