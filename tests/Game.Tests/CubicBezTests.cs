using UnityEngine;
using Xunit;

public class CubicBezTests {
	static bool Near(Vector3 a, Vector3 b, float eps) { return (a - b).magnitude < eps; }

	// The callers give (start, end, control on the start side, control on the end side, t): the curve runs from start
	// to end, leaving along the first control point and arriving along the second, and Velocity is Interp's slope.
	[Fact]
	public void CubicBezRunsFromStartToEndAlongItsControlPoints() {
		Vector3 st = new Vector3(0, 0, 0), end = new Vector3(6, 1, 2), ctlA = new Vector3(1, 3, 0), ctlB = new Vector3(5, 4, 1);
		Assert.True(Near(CubicBez.Interp(st, end, ctlA, ctlB, 0f), st, 1e-5f));
		Assert.True(Near(CubicBez.Interp(st, end, ctlA, ctlB, 1f), end, 1e-5f));
		// The argument order is start, end, then the two controls. The slope at the ends is 3 x
		// (control - start) and 3 x (end - control): here (3, 9, 0) at t = 0.
		Assert.True(Near(CubicBez.Velocity(st, end, ctlA, ctlB, 0f), 3 * (ctlA - st), 1e-5f));
		Assert.True(Near(CubicBez.Velocity(st, end, ctlA, ctlB, 1f), 3 * (end - ctlB), 1e-5f));
		float h = 1e-3f;
		// Central difference with h = 1e-3. Float rounding in the division by 2h is why the
		// tolerance is 1e-2, not 1e-5.
		Vector3 slope = (CubicBez.Interp(st, end, ctlA, ctlB, 0.3f + h) - CubicBez.Interp(st, end, ctlA, ctlB, 0.3f - h)) / (2 * h);
		Assert.True(Near(CubicBez.Velocity(st, end, ctlA, ctlB, 0.3f), slope, 1e-2f));
	}

	// A torch's light is a pixel light while Scratch is within pixelLightsDist, and darkens its wall with his shadow
	// while he is within shadowDistanceCutoff of its range; the FPS controls lower both to speed the frames up.
	[Fact]
	public void TorchShadowAndPixelLightFollowScratchsDistanceAndTheFPSLimits() {
		Fresh.Start();
		CharacterShadow.pixelLightsDist = 90f;
		CharacterShadow.shadowDistanceCutoff = 0.9f;
		GameObject scratch = new GameObject("Scratch");
		// Scratch is 5 from the torch at the origin, whose range is 10.
		scratch.transform.position = new Vector3(5, 0, 0);
		GameObject torch = new GameObject("PointLight", typeof(Light));
		torch.light.range = 10f;
		CharacterShadow cs = (CharacterShadow)torch.AddComponent(typeof(CharacterShadow));
		cs.target = scratch;
		cs.torchWallMaterial = new GameObject("TorchWall0_c_", typeof(MeshRenderer)).renderer.material;

		Engine.Frame();
		// 5 < 90 makes it a pixel light, and 5 is within the shadow cutoff of 0.9 x 10 = 9.
		Assert.Equal(LightRenderMode.ForcePixel, torch.light.renderMode);
		Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 0f), cs.torchWallMaterial.GetColor("_ShadowColor"));

		// 4 < 5 turns it to a vertex light. A cutoff of 0 leaves the wall white, with no shadow.
		CharacterShadow.pixelLightsDist = 4f;
		CharacterShadow.shadowDistanceCutoff = 0f;
		Engine.Frame();
		Assert.Equal(LightRenderMode.ForceVertex, torch.light.renderMode);
		Assert.Equal(Color.white, cs.torchWallMaterial.GetColor("_ShadowColor"));
		Assert.Empty(Engine.Exceptions);
	}
}
