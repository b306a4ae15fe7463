// Level parts: laser, mirrors, switches, portals, treadmill, blocks and walls, played in the start's levels.
using System.Linq;
using UnityEngine;
using Xunit;
using Belt = Treadmill.TreadmillDirection;

public class LevelPartTests : GameTest
{
	static Transform Part(string name) { return Go(name).transform; }
	static Transform Level { get { return LevelControl.instance.transform; } }
	static void LevelReset() { EventManager.instance.dispatchEvent(new GameEvent(GameEvent.LEVEL_RESET_EVENT)); }
	static void Turned(float y, Transform t) { Assert.True(Angle(Quaternion.Euler(0, y, 0), t.localRotation) < 0.5f, "turned " + t.localRotation.eulerAngles); }

	// The laser's segments as spawned from the "Spawns" pool, their ends in level coordinates.
	static Vector3[][] Beam()
	{
		SpawnPool pool = PoolManager.Pools["Spawns"];
		return Enumerable.Range(0, pool.Count).Select(i => pool[i].GetComponent<LineRenderer>()).Select(l =>
		{
			Assert.Equal(2, l.vertexCount);
			return new[] { Level.InverseTransformPoint(l.GetPosition(0)), Level.InverseTransformPoint(l.GetPosition(1)) };
		}).ToArray();
	}

	static Vector3 Way(Vector3[] segment) { return (segment[1] - segment[0]).normalized; }

	// Runs frames until the condition holds (at most `seconds`).
	static void Until(System.Func<bool> done, float seconds = 3) { for (int i = 0; i < seconds * 60 && !done(); i++) Host.Frame(); Assert.True(done()); }

	// Level 04: the player block stops the beam; the solving tilt takes it away and the mirrors bring the beam round to the exploding block.
	[Fact]
	public void Laser_StopsAtABlock_ReflectsOnMirrors_BlowsUpTheExplodingBlock_AndResetClearsIt()
	{
		Start();
		PlayOpen(3);
		Vector3[][] beam = Beam();
		Assert.Single(beam);
		Near(new Vector3(-2, -2, -2), beam[0][0]);
		Near(new Vector3(-2, -2, -0.28f), beam[0][1]);
		ExplodingBlock block = One<ExplodingBlock>();
		Vector3 camera = Camera.mainCamera.transform.position;

		Do("swipe UpRight");
		Until(() => block.on);
		Host.RunFrames(2);
		Assert.NotEqual(camera, Camera.mainCamera.transform.position);
		Assert.True(Logged("Sound: blockExplodeSound"));
		Assert.False(block.model.activeSelf);
		Assert.False(block.collider.enabled);
		Do("wait 1");
		beam = Beam();
		Assert.Equal(3, beam.Length);
		Near(Vector3.forward, Way(beam[0]), 0.01f);
		Near(Vector3.right, Way(beam[1]), 0.01f);
		Near(Vector3.back, Way(beam[2]), 0.01f);
		Near(new Vector3(-2, -2, 2), beam[0][1], 0.4f);
		Near(new Vector3(0, -2, 2), beam[1][1], 0.4f);
		Assert.True(beam[2][1].z < -2.5f);   // on through the blown-up block to the wall

		LevelReset();
		Assert.Empty(Beam());
		Assert.False(block.on);
		Assert.True(block.model.activeSelf && block.collider.enabled);
		Do("wait 0.1");
		Assert.Single(Beam());
		Near(new Vector3(-2, -2, -0.28f), Beam()[0][1]);
	}

	[Fact]
	public void Laser_IsBlockedByABlockInItsOwnCell_AndStopsAtAHeadOnMirror()
	{
		Start();
		PlayOpen(3);
		Do("swipe DownRight", "wait 1.5");
		Near(new Vector3(-2, -2, -2), Part("PlayerBlock").localPosition);
		Assert.Empty(Beam());
		Do("swipe UpLeft", "wait 1.5", "swipe UpRight", "wait 1.5");   // out of the laser's cell along the floor
		Near(new Vector3(2, -2, -2), Part("PlayerBlock").localPosition);
		Assert.Equal(3, Beam().Length);

		Transform mirror = Player.Shown().Where(g => g.tag == "Mirror").Select(m => m.transform).Single(m => m.localPosition.x == 0);
		mirror.localRotation = Quaternion.Euler(0, 90, 0);   // facing the beam
		Host.Frame();
		Vector3[][] beam = Beam();
		Assert.Equal(2, beam.Length);
		Near(mirror.localPosition, beam[1][1], 0.4f);
	}

	// Level 04 with a portal pair put in the beam: it goes on from the target portal, along its up.
	[Fact]
	public void Laser_GoesOnFromTheTargetPortal()
	{
		Start();
		PlayOpen(3);
		Portal a = NewPortal(new Vector3(-2, -2, -1)), b = NewPortal(new Vector3(0, -2, -2));
		a.targetPortal = b;
		b.targetPortal = a;
		b.transform.localRotation = Quaternion.Euler(90, 0, 0);
		a.gameObject.SetActive(true);
		b.gameObject.SetActive(true);
		Until(() => One<ExplodingBlock>().on);
		Vector3[][] beam = Beam();
		Near(new Vector3(-2, -2, -1.28f), beam[0][1]);
		Near(new Vector3(0, -2, -2.45f), beam[1][0]);
		Near(Vector3.forward, Way(beam[1]), 0.01f);

		// The target portal turned back at the first one: the beam goes round between them and stops
		b.transform.localPosition = new Vector3(0, -2, -1);
		b.transform.localRotation = Quaternion.Euler(0, 0, 90);
		Host.Frame();
		beam = Beam();
		Assert.True(beam.Length > 10);
		Assert.All(beam.Skip(1), s => Near(Vector3.left, Way(s), 0.01f));
	}

	static Portal NewPortal(Vector3 cell)
	{
		GameObject go = new GameObject("Portal");
		go.SetActive(false);
		go.transform.parent = Level;
		go.transform.localPosition = cell;
		go.tag = "Portal";
		go.AddComponent<BoxCollider>().isTrigger = true;
		Portal p = go.AddComponent<Portal>();
		p.portalPosition = new GameObject("PortalPosition").transform;
		p.portalPosition.parent = go.transform;
		p.portalPosition.localPosition = new Vector3(0, -0.45f, 0);
		return p;
	}

	// Level 05: the block presses the permanent switch; the wall block slides up, the mirror turns; it stays so when the block leaves.
	[Fact]
	public void Switch_ABlockPressesIt_APermanentOneStaysOn_AndResetPutsItBack()
	{
		Start();
		PlayOpen(4);
		SwitchTrigger sw = Part("Switch").GetComponent<SwitchTrigger>();
		Transform model = sw.model.transform;
		int on = LogCount("Sound: switchOnSound");
		Do("swipe UpRight", "wait 2");
		Assert.True(sw.on && sw.switchTargets.All(s => s.on));
		Assert.Equal(on + 1, LogCount("Sound: switchOnSound"));
		Near(new Vector3(0, -0.49f, 0), model.localPosition);
		Near(new Vector3(0.8f, 0, 0.8f), model.localScale);
		Assert.False(model.gameObject.activeSelf);
		int off = LogCount("Sound: switchOffSound");
		Do("swipe UpLeft", "wait 2");
		Assert.True(Logged("Sound: hitEndBlockSound"));
		Assert.True(sw.on && sw.switchTargets.All(s => s.on));
		Assert.Equal(off, LogCount("Sound: switchOffSound"));
		Near(new Vector3(1, 0, 0), Part("SwitchMoveBlock").localPosition);

		LevelReset();
		Assert.False(sw.on);
		Assert.True(model.gameObject.activeSelf);
		Near(new Vector3(0, -0.4f, 0), model.localPosition);
		Near(new Vector3(0.8f, 0.2f, 0.8f), model.localScale);
		SwitchTrigger toggle = Part("ToggleSwitch").GetComponent<SwitchTrigger>();
		Do("wait 0.15");
		Assert.False(toggle.on);   // the beam is back on it, but switches wait a moment after a reset
		Do("wait 0.2");
		Assert.True(toggle.on);
	}

	[Fact]
	public void Switchees_TurnAndSlideWhenOn_AndBackWhenTheBlockLeavesANonPermanentSwitch()
	{
		Start();
		PlayOpen(4);
		SwitchTrigger sw = Part("Switch").GetComponent<SwitchTrigger>();
		sw.permanentSwitch = false;
		Transform mirror = One<MirrorBlock>().transform, wall = Part("SwitchMoveBlock");
		wall.GetComponent<SwitchMove>().distance = 2;
		Do("swipe UpRight", "wait 2");
		Turned(45, mirror);
		Near(new Vector3(1, 1, 0), wall.localPosition);
		int off = LogCount("Sound: switchOffSound");
		Do("swipe UpLeft", "wait 2");
		Assert.False(sw.on || sw.switchTargets.Any(s => s.on));
		Assert.Equal(off + 1, LogCount("Sound: switchOffSound"));
		Assert.True(sw.model.activeSelf);
		Near(new Vector3(0, -0.4f, 0), sw.model.transform.localPosition);
		Near(new Vector3(0.8f, 0.2f, 0.8f), sw.model.transform.localScale);
		Turned(-45, mirror);
		Near(new Vector3(1, -1, 0), wall.localPosition);
	}

	// Level 05: the beam holds the toggle switch from the start, the gate block slid down.
	[Fact]
	public void ToggleSwitch_TheBeamLeavingTurnsOnlyTheSwitchOff_AndItsReturnFlipsTheSwitchees()
	{
		Start();
		PlayOpen(4);
		SwitchTrigger toggle = Part("ToggleSwitch").GetComponent<SwitchTrigger>();
		SwitchMove gate = Part("GateBlock").GetComponent<SwitchMove>();
		Assert.True(toggle.on && gate.on);
		Near(new Vector3(-1, 0, 1), gate.transform.localPosition);
		Do("swipe UpRight", "wait 2");   // the mirror turns the beam away
		Assert.False(toggle.on);
		Assert.True(gate.on);
		Near(new Vector3(-1, 0, 1), gate.transform.localPosition);

		One<MirrorBlock>().transform.localRotation = Quaternion.Euler(0, -45, 0);   // back on the switch
		Do("wait 1.5");
		Assert.True(toggle.on);
		Assert.False(gate.on);
		Near(new Vector3(-1, 1, 1), gate.transform.localPosition);
	}

	// Level 03: into the first portal from its top, out of the other one, down into the goal.
	[Fact]
	public void Portal_TakesABlockFromTheTop_BlocksInput_AndDropsItOutOfTheOther()
	{
		Start();
		PlayOpen(2);
		Transform player = Part("PlayerBlock");
		Do("swipe DownRight", "wait 1.5", "swipe UpRight");
		Until(() => !GameController.controller.allowInput);
		Assert.True(Logged("Sound: portalInSound"));
		Quaternion turned = Level.rotation;
		Do("swipe UpLeft");
		float smallest = 1;
		Until(() => { smallest = System.Math.Min(smallest, player.localScale.y); return GameController.controller.allowInput; });
		Assert.True(Angle(turned, Level.rotation) < 0.1f);
		Assert.True(smallest < 0.01f);
		Assert.True(Logged("Sound: portalOutSound"));
		Do("wait 1.5");
		Near(new Vector3(1, 1, 1), player.localPosition);
		Near(Vector3.one, player.localScale);
		Assert.True(Logged("Sound: hitEndBlockSound"));
		Assert.Equal(true, PlayerGameSocial.controller.achievementProgress["MTAC_PORT"]);
	}

	[Fact]
	public void Portal_DoesNotTakeABlockFromTheSide()
	{
		Start();
		PlayOpen(2);
		Do("swipe UpRight", "wait 1.5", "swipe DownRight", "wait 2");   // along the floor into the first portal's side
		Near(new Vector3(1, -1, -1), Part("PlayerBlock").localPosition);
		Near(Vector3.one, Part("PlayerBlock").localScale);
		Assert.False(Logged("Sound: portalInSound"));
		Assert.True(GameController.controller.allowInput);
	}

	// Level 02: the free block lands on the treadmill (facing right) and rides under the goal.
	[Fact]
	public void Treadmill_CentresALandingBlock_AndPushesItItsWay()
	{
		Start();
		PlayOpen(1);
		Treadmill belt = One<Treadmill>();
		Transform free = Part("FreeBlock");
		Turned(90, belt.model.transform);
		Do("swipe UpLeft");
		Until(() => Logged("Sound: treadmillSound"));
		Assert.Equal(belt.transform.localPosition, free.localPosition);
		Do("wait 1.5");
		Near(new Vector3(1, -1, 1), free.localPosition);
		Do("swipe DownRight", "wait 2");
		Assert.True(Logged("Sound: hitEndBlockSound"));
	}

	// Level 02 with its treadmill moved to the middle of the floor and set before it starts; the player block dropped on it.
	[Fact]
	public void Treadmill_DirectionMap()
	{
		Start();
		Do("tap unlockEverythingCheckbox");
		ToLevels();
		string tap = "tap Level_01";
		foreach (var c in new[] { (Belt.Forward, 0f, new Vector3(0, -1, 1)), (Belt.Backward, 180f, new Vector3(0, -1, -1)), (Belt.Left, -90f, new Vector3(-1, -1, 0)) })
		{
			Treadmill[] old = Object.FindObjectsOfType<Treadmill>();
			Do(tap);
			tap = "tap restartLevel";
			Until(() => Object.FindObjectsOfType<Treadmill>().Except(old).Any(), 10);
			Treadmill belt = One<Treadmill>();
			belt.direction = c.Item1;
			belt.transform.localPosition = new Vector3(0, -1, 0);
			Transform player = Part("PlayerBlock");
			player.localPosition = new Vector3(0, 1, 0);
			Do("wait 4");
			Turned(c.Item2, belt.model.transform);
			Near(c.Item3, player.localPosition);
		}
	}

	// Level 07: the free block falls with each tilt and is the step into the goal.
	[Fact]
	public void FreeBlock_FallsWithEachTilt_TheEndBlockCompletesTheLevel_AndResetPutsItBack()
	{
		Start();
		PlayOpen(6);
		Transform free = Part("FreeBlock");
		EndBlock end = One<EndBlock>();
		Do("swipe DownRight", "wait 1.5");
		Near(new Vector3(0, -1, -1), free.localPosition);
		Do("swipe UpRight", "wait 1.5");
		Near(new Vector3(1, -1, -1), free.localPosition);
		Do("swipe DownRight", "wait 2");
		Near(new Vector3(1, 1, -1), free.localPosition);
		Assert.True(Logged("Sound: hitEndBlockSound"));
		Assert.False(end.gameObject.activeSelf);
		Assert.Equal("03", Label("movesNumLabel"));

		LevelReset();
		Near(new Vector3(0, -1, 0), free.localPosition);
		Assert.Equal(Vector3.zero, free.GetComponent<Rigidbody>().velocity);
	}

	static void Shows(LevelWalls w, MeshRenderer lit)
	{
		foreach (MeshRenderer m in new[] { w.topHighlight, w.bottomHighlight, w.leftFrontHighlight, w.leftBackHighlight, w.rightFrontHighlight, w.rightBackHighlight })
			Assert.True(m.gameObject.activeSelf == (m == lit), m.name);
		Assert.Equal(w.highlightAlpha, lit.material.color.a, 3);
	}

	// Level 01: the first tilt turns the bottom to the left front.
	[Fact]
	public void LevelWalls_LeftFrontHighlightShows_AndATiltFadesOverToTheNextLeftFront()
	{
		Start();
		PlayOpen(0);
		LevelWalls w = One<LevelWalls>();
		Shows(w, w.leftFrontHighlight);
		Do("swipe UpRight", "wait 0.25");
		Assert.InRange(w.leftFrontHighlight.material.color.a, 0.001f, 0.19f);
		Do("wait 1.25");
		Shows(w, w.bottomHighlight);
	}

	// Level 06, turned about the vertical four times, then about the screen's depth; a reset shows the left front again.
	[Fact]
	public void LevelWalls_TheWallChosenForEachTurn()
	{
		Start();
		PlayOpen(5);
		LevelWalls w = One<LevelWalls>();
		foreach (var (swipe, wall) in new[] { ("Left", w.rightFrontHighlight), ("Left", w.rightBackHighlight), ("Left", w.leftBackHighlight), ("Left", w.leftFrontHighlight), ("DownLeft", w.topHighlight) })
		{
			Do("swipe " + swipe, "wait 1.5");
			Shows(w, wall);
		}
		LevelReset();
		Host.Frame();
		Shows(w, w.leftFrontHighlight);
	}
}
