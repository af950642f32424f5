using System.IO;
using UnityEngine;
using Xunit;

// The player's part of Unity: settings, held keys, raycasts against the colliders' boxes, the ground.
public class PlayerTests {
	[Fact]
	public void ASettingsLineSetsItsStaticFieldByType() {
		Fresh.Start();
		Program.ApplySettings(new string[] { "# a comment", "GB.testHardware = true", "GB.startWorld = Lava3",
			"GB.gameVersion = FREE", "G.highestTimeserPassedOffWithFinalBoss = 5", "G.startWorld = LOBBY" });
		Assert.True(GB.testHardware);
		Assert.Equal("Lava3", GB.startWorld);
		Assert.Equal(GB.GameVersionEnum.FREE, GB.gameVersion);
		Assert.Equal(5, G.highestTimeserPassedOffWithFinalBoss);
		Assert.Equal(G.GameWorldsEnum.LOBBY, G.startWorld);
		Assert.Throws<System.ArgumentException>(() => Program.ApplySettings(new string[] { "GB.noSuchSwitch = true" }));
	}

	// A ray crosses two boxes: it hits the nearer one's face, not a box behind the origin or beyond its distance,
	// and misses beside them; a scaled box is as big as its scale.
	[Fact]
	public void ARayHitsTheNearestOfTwoBoxesAndMissesBesideThem() {
		Fresh.Start();
		GameObject near = new GameObject("Near", typeof(BoxCollider)), far = new GameObject("Far", typeof(BoxCollider));
		GameObject behind = new GameObject("Behind", typeof(BoxCollider));
		near.transform.position = new Vector3(0, 0, 5);
		far.transform.position = new Vector3(0, 0, 10);
		far.transform.localScale = new Vector3(4, 4, 4);
		behind.transform.position = new Vector3(0, 0, -3);
		RaycastHit hit;
		Assert.True(Physics.Raycast(Vector3.zero, Vector3.forward, out hit));
		Assert.Equal("Near", hit.collider.name);
		Assert.Equal(4.5f, hit.distance, 4);
		Assert.Equal(new Vector3(0, 0, -1), hit.normal);
		Assert.False(Physics.Raycast(Vector3.zero, Vector3.forward, out hit, 4f));
		Assert.False(Physics.Raycast(new Vector3(1, 0, 0), Vector3.forward, out hit, 7f));
		Assert.True(Physics.Raycast(new Ray(new Vector3(1, 0, 0), Vector3.forward), out hit));
		Assert.Equal("Far", hit.collider.name);
		Assert.Equal(8f, hit.distance, 4);
		Assert.False(Physics.Raycast(new Vector3(3, 0, 0), Vector3.forward, out hit));
	}

	// Held left shift with p pressed three times: GB uploads a screenshot and plays its sound.
	[Fact]
	public void HeldShiftAndThreePsStartTheScreenshotUpload() {
		string output = Fresh.Play("PreSplash", "frames 720\nhold left shift\nkey p\nkey p\nscreen\nkey p\nscreen\nrelease left shift\n");
		string[] screens = output.Split("[screen]");
		Assert.DoesNotContain("GameBrain.escapeAsset on GameBrain", screens[1]);
		Assert.Contains("clip \"GameBrain.escapeAsset on GameBrain\"", screens[2]);
	}
}
