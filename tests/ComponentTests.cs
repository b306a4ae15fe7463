// The effect and screen-size components doing their jobs in the start's scenes over frames, and the Steganongraphy round trip.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts the game with its own options, steps it frame by frame through Host and reads
/// transforms, materials and components straight from the live objects; the Steganongraphy test
/// alone needs no start.
/// </summary>
public class ComponentTests : GameTest
{
	// How near a vector must be here: these components place things exactly.
	const float Close = 1e-3f;

	// An angle in [0, 360) that is a whole number of steps.
	static bool Whole(float degrees, float step) { float r = degrees % step; return r < 0.01f || r > step - 0.01f; }

	[Fact]
	public void AlphaBlinkFadesBetweenMinAndMaxUntilStopped()
	{
		Start();
		PlayLevel(0);
		AlphaBlink blink = One<AlphaBlink>();
		Material m = blink.renderer.material;
		var alphas = new List<float>();
		// Each alpha is read after its frame, so 240 samples cover the blink over many frames.
		for (int i = 0; i < 240; i++) { Host.Frame(); alphas.Add(m.color.a); }
		Assert.All(alphas, a => Assert.InRange(a, blink.minAlpha - 1e-4f, blink.maxAlpha + 1e-4f));
		// Staying in range alone would also pass with a still alpha; a spread above 0.2 shows it
		// really fades.
		Assert.True(alphas.Max() - alphas.Min() > 0.2f);
		blink.StopBlink();
		Do("wait 2");
		Assert.Equal(blink.noBlinkAlpha, m.color.a, 4);
	}

	[Fact]
	public void AnimatedTextureStepsThroughTheCellsAtFps()
	{
		Start();
		PlayOpen(2);
		AnimatedTextureExtendedUV anim = One<AnimatedTextureExtendedUV>();
		Material m = anim.renderer.material;
		// One frame first, so the offset the loop compares against is one the component has
		// already set.
		Host.Frame();
		float last = m.GetTextureOffset("_MainTex").x;
		int steps = 0;
		for (int i = 0; i < 60; i++)
		{
			Host.Frame();
			Vector2 offset = m.GetTextureOffset("_MainTex");
			Assert.True(m.GetTextureScale("_MainTex") == new Vector2(0.25f, 0.25f));
			Assert.Equal(0.75f, offset.y, 4);
			// A change counts as one step and must move a quarter along with wrap-around; from
			// 0.75 the next offset is (0.75 + 0.25) % 1 = 0.
			if (Math.Abs(offset.x - last) > 1e-4f) { steps++; Assert.Equal((last + 0.25f) % 1f, offset.x, 4); }
			last = offset.x;
		}
		// One either way allows for a step falling just inside or outside the counted frames.
		Assert.InRange(steps, anim.fps - 1, anim.fps + 1); // one second
	}

	[Fact]
	public void BillboardFacesTheMainCameraOnlyWhenItMoved()
	{
		Start();
		PlayOpen(2);
		Transform halo = One<Billboard>().transform, cam = Camera.main.transform;
		cam.position += new Vector3(2, 1, 0);
		Host.Frame();
		Near((cam.position - halo.position).normalized, halo.forward, Close);
		// The halo is turned away by hand; it staying so while the camera is still shows it only
		// turns after a move.
		halo.rotation = Quaternion.identity;
		Host.RunFrames(5); // the camera stays: the halo is left as it is
		Assert.True(halo.rotation == Quaternion.identity);
		cam.position += new Vector3(-3, 2, 0);
		Host.Frame();
		Near((cam.position - halo.position).normalized, halo.forward, Close);
		// Moving the halo itself must also turn it, so a change on either side counts.
		halo.position += new Vector3(1, 0, 0); // the halo moves, the camera stays
		Host.Frame();
		Near((cam.position - halo.position).normalized, halo.forward, Close);

		halo.GetComponent<Billboard>().lockY = true; // it keeps its first turn about y, and still looks up or down at the camera
		cam.position += new Vector3(2, 3, 0);
		Host.Frame();
		Vector3 e = halo.rotation.eulerAngles;
		cam.position += new Vector3(-4, 0, 0);
		Host.Frame();
		// With lockY the forward still follows the camera's height, while the zero right.y and the
		// kept euler y show no roll and no new turn about y.
		Assert.Equal((cam.position - halo.position).normalized.y, halo.forward.y, 3);
		Assert.Equal(0, halo.right.y, 3);
		Assert.Equal(e.y, halo.rotation.eulerAngles.y, 2);
	}

	[Fact]
	public void ChangeVertexColorSetsTheMeshColoursOnce()
	{
		Start();
		ChangeVertexColor tint = Go("tintedCube").GetComponent<ChangeVertexColor>();
		Color set = tint.setColor;
		Color[] colors = tint.meshFilter.mesh.colors;
		// The cube's mesh has eight vertices, and every one must carry the start colour.
		Assert.Equal(8, colors.Length);
		Assert.All(colors, c => Assert.True(c == set));
		// A new colour after the start must not reach the mesh, so the colouring happens only
		// once.
		tint.setColor = Color.red;
		Do("wait 1");
		Assert.All(tint.meshFilter.mesh.colors, c => Assert.True(c == set));
	}

	[Fact]
	public void EnableOnRunAndPlatformEnabledSetActiveAtStart()
	{
		Start();
		Do("wait 1");
		// hidden: true searches inactive objects too; activeSelf is the object's own flag,
		// activeInHierarchy also needs its parents active.
		Assert.False(Go("layoutGuide", hidden: true).activeSelf);
		Assert.True(Go("googlePlayBadge", hidden: true).activeInHierarchy);
		Assert.False(Go("appStoreBadge", hidden: true).activeSelf);
	}

	[Fact]
	public void TimedEnabledSwitchesAfterItsTime()
	{
		Start();
		ToLevels();
		Do("tap Level_00");
		// At most 600 frames for the game scene to load before the label is looked at.
		for (int i = 0; i < 600 && Application.loadedLevelName != "02_Game"; i++) Host.Frame();
		GameObject loading = Go("loadingLabel");
		Assert.True(loading.activeSelf);
		// Still on after 0.9 seconds and off after 1.1 puts the switch between the two.
		Host.RunSeconds(0.9f);
		Assert.True(loading.activeSelf);
		Host.RunSeconds(0.2f);
		Assert.False(loading.activeSelf);
	}

	[Fact]
	public void AutoRotateAndSpinTurnDegreesPerSecondAboutTheirAxis()
	{
		Start();
		Transform auto = One<MC_AutoRotate>().transform, spin = One<Spin>().transform;
		Vector3 autoAxis = new Vector3(0, 30, 10).normalized, spinAxis = spin.up;
		Quaternion a0 = auto.rotation, s0 = spin.rotation;
		Do("wait 1");
		// The expected angle is the length of (0, 30, 10): √(900 + 100) = √1000 ≈ 31.62 degrees in
		// the one second waited.
		Assert.InRange(Angle(a0, auto.rotation), MathF.Sqrt(1000) - 0.05f, MathF.Sqrt(1000) + 0.05f);
		// The axis stays where it was under the rotation gained, so the turn is about (0, 30, 10).
		Near(autoAxis, auto.rotation * Quaternion.Inverse(a0) * autoAxis, 0.01f);
		Assert.InRange(Angle(s0, spin.rotation), 39.95f, 40.05f);
		// An unchanged up means the 40 degrees were turned about the spin's own up.
		Near(spinAxis, spin.up, Close);
	}

	[Fact]
	public void WiggleDriftsAroundItsStartPose()
	{
		Start();
		Wiggle wiggle = One<Wiggle>();
		Transform t = wiggle.transform;
		Vector3 start = new Vector3(-4, -2, 20); // its place in the menu's backdrop
		float farthest = 0;
		for (int i = 0; i < 60 * 12; i++)
		{
			Host.Frame();
			Vector3 d = t.position - start;
			// Twelve seconds of frames: x and y may drift by half a unit, z not at all.
			Assert.True(Math.Abs(d.x) <= 0.5001f && Math.Abs(d.y) <= 0.5001f && Math.Abs(d.z) < 1e-4f, "moved to " + t.position);
			Assert.True(Angle(Quaternion.identity, t.rotation) <= 15.01f);
			// Forward never changes while the turn stays within 15 degrees, so the tilt is only a
			// roll about forward.
			Near(Vector3.forward, t.forward, Close);
			farthest = Math.Max(farthest, d.magnitude);
		}
		// Staying in bounds alone would pass with no motion; some frame must reach more than 0.1
		// away.
		Assert.True(farthest > 0.1f);
	}

	[Fact]
	public void RandomRotationAndScalePickLockedAnglesAndAspectKeptScales()
	{
		Start();
		RandomRotation rotation = One<RandomRotation>();
		GameObject cube = rotation.gameObject;
		var poses = new HashSet<string>();
		for (int i = 0; i < 8; i++)
		{
			Vector3 e = cube.transform.localRotation.eulerAngles, s = cube.transform.localScale;
			// The pose is checked before each re-pick, so the pose from the start is checked too.
			Assert.True(Whole(e.x, rotation.lockToAngle) && Whole(e.y, rotation.lockToAngle) && Whole(e.z, rotation.lockToAngle), "rotated to " + e);
			Assert.InRange(s.x, 0.5f, 1.5f);
			Assert.Equal(s.x, s.y, 4);
			Assert.Equal(s.x, s.z, 4);
			poses.Add(e + " " + s);
			rotation.randomlyRotate();
			cube.SetActive(false);
			cube.SetActive(true);
			Host.Frame();
		}
		// Eight draws must give more than four distinct poses, so the picks vary.
		Assert.True(poses.Count > 4);

		RandomScale scale = cube.GetComponent<RandomScale>();
		// One fraction f drawn for all axes gives x = 1 + f, y = f, z = 2 + 2f; with f = 0.3 that
		// is (1.3, 0.3, 2.6), so y = x − 1 and z = 2x.
		scale.minScale = new Vector3(1, 0, 2);
		scale.maxScale = new Vector3(2, 1, 4);
		cube.SetActive(false);
		cube.SetActive(true);
		Vector3 s1 = cube.transform.localScale;
		Assert.Equal(s1.x - 1, s1.y, 4);
		Assert.Equal(2 * s1.x, s1.z, 4);
	}

	[Fact]
	public void NGUIDragSizeFitsTheGridAndItemCount()
	{
		Start();
		ToLevels();
		NGUIDragSize drag = One<NGUIDragSize>();
		BoxCollider box = (BoxCollider)drag.collider;
		UIGrid grid = drag.grid;
		int levels = LevelManager.instance.levels.Length;
		// The height divides in floats: the level count over maxPerLine is not rounded up to whole
		// rows.
		float w = grid.cellWidth * grid.maxPerLine, h = grid.cellHeight * levels / (float)grid.maxPerLine;
		Assert.Equal(levels, drag.totalItems);
		Assert.True(new Vector2(box.size.x, box.size.y) == new Vector2(w, h), "size " + box.size);
		// A centre of (w/2, −h/2) makes the box reach right and down from the grid's origin.
		Assert.True(new Vector2(box.center.x, box.center.y) == new Vector2(w / 2, -h / 2), "center " + box.center);
	}

	[Fact]
	public void NGUITrack3DFollowsItsTargetOnScreen()
	{
		Start();
		NGUITrack3D track = One<NGUITrack3D>();
		Vector3 first = track.transform.localPosition;
		Near(Vector3.zero, first, 1f); // the goal sits mid-screen in front of the menu camera
		Do("tap showCredits");
		for (int i = 0; i < 90; i++)
		{
			Host.Frame();
			Vector3 s = Camera.main.WorldToScreenPoint(track.target.position);
			// The screen point is taken from the middle of the screen and scaled to nguiSize; at
			// three quarters of the width with an nguiSize.x of 640 the x is 0.25 × 640 = 160.
			Near(new Vector3((s.x / Screen.width - 0.5f) * track.nguiSize.x, (s.y / Screen.height - 0.5f) * track.nguiSize.y, 0), track.transform.localPosition, Close);
		}
		Assert.True(track.transform.localPosition.x > 100); // the camera went left: the goal is on the right
	}

	[Fact]
	public void ScreenSizeComponentsApplyThePhoneSettings()
	{
		Start("--screen", "640x960");
		Assert.Equal(DeviceManager.DeviceSize.PhoneHD, DeviceManager.instance.currentDeviceSize);
		Near(new Vector3(0, 1, -10), Go("MenuCamPos").transform.position, Close);
		// Built inactive so its settings are in place before activation applies them.
		GameObject placed = new GameObject("Placed");
		placed.SetActive(false);
		placed.transform.rotation = Quaternion.Euler(0, 45, 0);
		placed.AddComponent<ScreenSizeTransformSettings>().transformSettings = new[] {
			new TransformSettings { deviceSizes = new[] { DeviceManager.DeviceSize.PhoneHD }, changeRotation = true, rotation = new Vector3(0, 90, 0) } };
		placed.SetActive(true);
		// Half a degree of slack for the quaternion round trip.
		Assert.True(Angle(Quaternion.Euler(0, 90, 0), placed.transform.rotation) < 0.5f);
		Do("tap showCredits", "wait 2");
		Assert.NotNull(Label("creditsText"));
		UILabel credits = Go("creditsText").GetComponent<UILabel>();
		Assert.Equal(24, credits.transform.localScale.x);
		Assert.Equal(24, credits.transform.localScale.y);
		Assert.Equal(440, credits.lineWidth);
		Assert.Equal(10, credits.maxLineCount);
		Do("tap backToMenu", "wait 2");
		ToLevels();
		UIGrid grid = One<UIGrid>();
		Assert.Equal(120, grid.cellWidth);
		Assert.Equal(120, grid.cellHeight);
		Near(new Vector3(-120, 0, 0), grid.transform.localPosition, Close);
		Near(new Vector3(120, 0, 0), Go("Level_01").transform.localPosition, Close);
		Vector4 clip = One<UIPanel>().clipRange;
		Assert.Equal(480, clip.z);
		Assert.Equal(700, clip.w);
	}

	[Fact]
	public void ScreenSizeCameraSettingsFollowTheOrientation()
	{
		Start(); // 768x1024: TabletSD, portrait
		PlayLevel(0);
		Camera cam = Camera.main;
		Assert.Equal(50, cam.fov);
		// Swapping width and height turns the screen to landscape and back, and the field of view
		// must follow each turn.
		Host.screenWidth = 1024;
		Host.screenHeight = 768;
		Host.Frame();
		Assert.Equal(40, cam.fov);
		Host.screenWidth = 768;
		Host.screenHeight = 1024;
		Host.Frame();
		Assert.Equal(50, cam.fov);
	}

	[Fact]
	public void SteganongraphyRoundTripLeavesTheInputAsItWas()
	{
		var image = new Texture2D(16, 16);
		Color[] pixels = image.GetPixels();
		// A varied pattern with alphas of 1 and 0.5 in turn, so a changed channel would show.
		for (int i = 0; i < pixels.Length; i++) pixels[i] = new Color(i % 7 / 7f, i % 5 / 5f, i % 3 / 3f, i % 2 == 0 ? 1f : 0.5f);
		image.SetPixels(pixels);
		image.Apply();
		const string message = "Tilt to win!"; // 32 + 12 * 8 = 128 pixels
		Texture2D encoded = Steganongraphy.Encode(image, message);
		Assert.Equal(message, Steganongraphy.Decode(encoded));
		// The source texture keeps its pixels; Encode writes into the one it returns.
		Assert.Equal(pixels, image.GetPixels());
		Color[] after = encoded.GetPixels();
		for (int i = 0; i < pixels.Length; i++)
		{
			// Colour channels are untouched everywhere, and alpha may differ only in the 128
			// pixels the message uses.
			Assert.True(after[i].r == pixels[i].r && after[i].g == pixels[i].g && after[i].b == pixels[i].b);
			if (i >= 128) Assert.Equal(pixels[i].a, after[i].a);
		}
	}
}
