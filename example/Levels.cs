// The example's levels: one root with LevelControl (it turns), unit blocks at integer local positions, walls round them.
using UnityEngine;
using Swipe = LevelControl.SwipeDirection;

public static partial class Scenes
{
	// name, then the most tilts for one, two and three stars
	static readonly object[][] levels = {
		new object[] { "First Tilt", 4, 3, 2 },
		new object[] { "Conveyor", 6, 4, 2 },
		new object[] { "Warp", 5, 3, 2 },
		new object[] { "Beam", 4, 2, 1 },
		new object[] { "Switch", 5, 3, 2 },
		new object[] { "Stairs", 7, 5, 3 },
		new object[] { "Stack", 7, 5, 3 },
	};

	static LevelProgress[] Progress()
	{
		var list = new LevelProgress[levels.Length];
		for (int i = 0; i < levels.Length; i++)
			list[i] = new LevelProgress { name = (string)levels[i][0], author = "example", oneStarMinTilts = (int)levels[i][1], twoStarMinTilts = (int)levels[i][2], threeStarMinTilts = (int)levels[i][3] };
		return list;
	}

	static Transform level;

	static void BuildLevel(int index)
	{
		GameObject root = Go("Level");
		LevelControl control = root.AddComponent<LevelControl>();
		level = root.transform;
		switch (index)
		{
			case 0: // hints: UpRight, then UpLeft (each the only swipe taken)
				Walls(1);
				Block(-1, -1, -1);
				Solid(1, -1, -1);
				GameObject glow = Model("Glow", End(0, -1, 1).transform);
				glow.AddComponent<AlphaBlink>();
				control.arrowSettings = new[] {
					new LevelArrowSetting { tiltCount = 0, arrowPosition = GameController.ArrowPosition.Left, lockSwipe = Swipe.UpRight },
					new LevelArrowSetting { tiltCount = 1, arrowPosition = GameController.ArrowPosition.Right, lockSwipe = Swipe.UpLeft } };
				break;
			case 1: // UpLeft: the free block lands on the treadmill and rides under the goal; DownRight: the player drops onto it
				Walls(1);
				Belt(-1, -1, 1, global::Treadmill.TreadmillDirection.Right);
				Free(-1, -1, -1);
				Solid(1, 0, -1);
				Block(1, 1, -1);
				End(1, 0, 1);
				break;
			case 2: // DownRight, UpRight: into the portal from its top, out of the other one and down into the goal
				Walls(1);
				Block(-1, -1, 1);
				Portal a = Gate(1, -1, -1), b = Gate(-1, 1, 1);
				a.targetPortal = b;
				b.targetPortal = a;
				Model("Swirl", a.transform).AddComponent<AnimatedTextureExtendedUV>();
				Model("Halo", b.transform).AddComponent<Billboard>().useMainCamera = true;
				End(1, 1, 1);
				break;
			case 3: // UpRight: the player leaves the beam, the mirrors send it into the exploding block, the player falls through
				Walls(2);
				Beam(-2, -2, -2, new Vector3(90, 0, 0));
				Block(-2, -2, 0);
				Mirror("Mirror", -2, -2, 2, -45);
				Mirror("Mirror", 0, -2, 2, 45);
				GameObject x = Cell("ExplodingBlock", "ExplodingBlock", 0, -2, 0, false, false);
				x.AddComponent<ExplodingBlock>().model = Model("Model", x.transform);
				End(2, -2, 0);
				break;
			case 4: // UpRight: the player presses the switch (the wall block slides up, the mirror turns the beam off the toggle switch); UpLeft: into the goal
				Walls(1);
				Block(-1, -1, -1);
				Beam(-1, 1, -1, new Vector3(0, 0, -90));
				MirrorBlock mirror = Mirror("MirrorBlock", 1, 1, -1, -45).AddComponent<MirrorBlock>();
				SwitchMove wall = Cell("SwitchMoveBlock", "SolidBlock", 1, -1, 0).AddComponent<SwitchMove>();
				wall.direction = SwitchMove.MoveDirection.Up;
				Switch("Switch", 1, -1, -1, wall, mirror).permanentSwitch = true;
				// The beam holds this toggle switch on until the mirror turns away; each hit flips the gate block
				SwitchMove gate = Cell("GateBlock", "SolidBlock", -1, 1, 1).AddComponent<SwitchMove>();
				gate.direction = SwitchMove.MoveDirection.Down;
				Switch("ToggleSwitch", 1, 1, 1, gate).useToggleMode = true;
				End(1, -1, 1);
				break;
			case 5: // UpLeft, DownLeft, UpLeft
				Walls(1);
				foreach (Vector3 s in new[] { new Vector3(0, -1, -1), new Vector3(-1, 0, 0), new Vector3(-1, 1, 1), new Vector3(0, 0, -1) }) Solid((int)s.x, (int)s.y, (int)s.z);
				Block(1, -1, 0);
				End(-1, 0, 1);
				break;
			default: // DownRight, UpRight, DownRight: the free block is the step
				Walls(1);
				Solid(0, -1, 1);
				Solid(-1, 0, 1);
				Block(-1, -1, -1);
				Free(0, -1, 0);
				End(0, 0, -1);
				break;
		}
	}

	// A unit block cell of the level
	static GameObject Cell(string name, string tag, int x, int y, int z, bool trigger = false, bool model = true)
	{
		GameObject go = Go(name, level, x, y, z);
		go.tag = tag;
		go.AddComponent<BoxCollider>().isTrigger = trigger;
		if (model) go.AddComponent<MeshRenderer>();
		return go;
	}

	static void Solid(int x, int y, int z) { Cell("SolidBlock", "SolidBlock", x, y, z); }

	static GameObject Free(int x, int y, int z, string name = "FreeBlock", string tag = "FreeBlock")
	{
		GameObject go = Cell(name, tag, x, y, z);
		go.AddComponent<Rigidbody>();
		go.AddComponent<FreeBlock>();
		return go;
	}

	static void Block(int x, int y, int z) { Free(x, y, z, "PlayerBlock", "Player").AddComponent<PlayerBlock>(); }

	// A pressure plate (tag "Trigger": lasers press it too) with a flat model on its floor
	static SwitchTrigger Switch(string name, int x, int y, int z, params Switchee[] targets)
	{
		GameObject go = Cell(name, "Trigger", x, y, z, true, false);
		SwitchTrigger s = go.AddComponent<SwitchTrigger>();
		s.model = Model("Model", go.transform, 0, -0.4f, 0);
		s.model.transform.localScale = new Vector3(0.8f, 0.2f, 0.8f);
		s.switchTargets = targets;
		return s;
	}

	static EndBlock End(int x, int y, int z) { return Cell("EndBlock", "EndBlock", x, y, z, true, false).AddComponent<EndBlock>(); }

	static void Belt(int x, int y, int z, global::Treadmill.TreadmillDirection direction)
	{
		GameObject go = Cell("Treadmill", "Untagged", x, y, z, true, false);
		global::Treadmill t = go.AddComponent<global::Treadmill>();
		t.direction = direction;
		t.model = Model("Model", go.transform, 0, -0.4f, 0);
	}

	// Its up is the level's local -x, so it is upright when the level's local +x is down: a block falling that way drops into it
	static Portal Gate(int x, int y, int z)
	{
		GameObject go = Cell("Portal", "Portal", x, y, z, true, false);
		go.transform.localRotation = Quaternion.Euler(0, 0, 90);
		Portal p = go.AddComponent<Portal>();
		p.portalPosition = Go("PortalPosition", go.transform, 0, -0.45f, 0).transform;
		return p;
	}

	// A laser cell (a trigger: a block in it blocks the beam) firing along its up
	static void Beam(int x, int y, int z, Vector3 euler)
	{
		GameObject go = Cell("Laser", "Untagged", x, y, z, true);
		go.transform.localRotation = Quaternion.Euler(euler);
		Laser l = go.AddComponent<Laser>();
		l.firePos = Go("FirePos", go.transform).transform;
		l.laserSegmentSpawn = laserSegment;
	}

	// A mirror: a slab across the cell's diagonal (turned `angle` about up), thick enough to hold the reflected beam's start
	static GameObject Mirror(string name, int x, int y, int z, float angle)
	{
		GameObject go = Go(name, level, x, y, z);
		go.tag = "Mirror";
		go.transform.localRotation = Quaternion.Euler(0, angle, 0);
		go.AddComponent<BoxCollider>().size = new Vector3(1f, 1f, 0.3f);
		go.AddComponent<MeshRenderer>();
		return go;
	}

	// Six wall colliders round the (2n+1)-cube and a highlight for each
	static void Walls(int n)
	{
		GameObject go = Go("LevelWalls", level);
		LevelWalls walls = go.AddComponent<LevelWalls>();
		walls.colliders = Go("Colliders", go.transform);
		walls.highlights = Go("Highlights", go.transform);
		float d = n + 1, s = 2 * n + 3;
		string[] names = { "bottom", "top", "leftFront", "rightBack", "rightFront", "leftBack" };
		Vector3[] dirs = { Vector3.down, Vector3.up, Vector3.left, Vector3.right, Vector3.back, Vector3.forward };
		var highlights = new MeshRenderer[6];
		for (int i = 0; i < 6; i++)
		{
			Vector3 p = dirs[i] * d;
			GameObject wall = Go(names[i] + "Wall", walls.colliders.transform, p.x, p.y, p.z);
			wall.tag = "LevelWall";
			Vector3 size = Vector3.one * s;
			size[new[] { 1, 1, 0, 0, 2, 2 }[i]] = 1;
			wall.AddComponent<BoxCollider>().size = size;
			p = dirs[i] * (n + 0.5f);
			highlights[i] = Model(names[i] + "Highlight", walls.highlights.transform, p.x, p.y, p.z).GetComponent<MeshRenderer>();
		}
		walls.bottomHighlight = highlights[0];
		walls.topHighlight = highlights[1];
		walls.leftFrontHighlight = highlights[2];
		walls.rightBackHighlight = highlights[3];
		walls.rightFrontHighlight = highlights[4];
		walls.leftBackHighlight = highlights[5];
	}
}
