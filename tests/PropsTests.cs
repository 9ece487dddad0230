// R8: the level props and hazards and the endless run, through example/'s scenes: the pilot takes
// off with a touch and is then put onto each prop (the tested shortcut for flying there).
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PropsTests : Play
{
	/// <summary>
	/// Read anew on each use, so after every scene load it gives the pilot of the scene now
	/// running.
	/// </summary>
	static FlightControlled Pilot => GameManager.gameManager.localCharacter;
	/// <summary>
	/// GameObject.Find sees only active objects, so a prop must be shown when it is looked up; a
	/// missing name ends in a null reference on .transform.
	/// </summary>
	static Transform Prop(string name) => GameObject.Find(name).transform;

	/// <summary>Starts the runner scene (a level of data/, or the endless run) and takes off.</summary>
	public static void Fly(string scene, int level = -1)
	{
		Start();
		PersistantData.isFirstPlay = false;
		// Set before the load so the runner scene reads them as it starts; the default of -1 is
		// what the endless "Runner" scene is flown with here.
		PersistantData.LevelToPlay = level;
		SceneManager.LoadScene(scene);
		// Four seconds let the scene load and get ready; the 0.3 s hold that follows is the touch
		// that takes off.
		Do("wait 4");
		Do("hold 0.3");
	}

	/// <summary>
	/// Moves the pilot to a spot, then lets the engine run for the given seconds, so the triggers
	/// there fire as if the pilot had flown in.
	/// </summary>
	public static void Put(Vector3 at, float seconds)
	{
		if (Pilot.flightState == FlightControlled.Flight_States.Landed) Pilot.SetFlightState(FlightControlled.Flight_States.flight); // a landed pilot stays put
		Pilot.transform.position = at;
		// Zeroed so the pilot starts at rest, and any speed seen after the wait comes from the
		// prop, as in the bounce pad's check.
		Pilot.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		// Invariant culture keeps the decimal point, so the command reads "wait 0.2" even on a
		// machine whose culture writes "0,2".
		Do("wait " + seconds.ToString(CultureInfo.InvariantCulture));
	}

	public static void OnTo(string prop, float seconds = 0.2f) => Put(Prop(prop).position, seconds);

	[Fact]
	public void PadBubblesPillarCaveQuadChaserAndTimeWarpMoveForThePilot()
	{
		Fly("Runner_levels", 0);
		// One unit above the pad, so the pilot falls onto it; an upward speed above 10 after 0.1 s
		// can only come from the pad's push.
		Put(Prop("BouncePad").position + Vector3.up, 0.1f);
		Assert.True(Pilot.GetComponent<Rigidbody2D>().velocity.y > 10);
		OnTo("GroundBubble", 1.5f);
		// After 1.5 s the ground bubble has risen into its Air state, at y 68 to one decimal.
		Assert.Equal(GP_GroundBubble.States.Air, Prop("GroundBubble").GetComponent<GP_GroundBubble>()._currentState);
		Assert.Equal(68f, Prop("GroundBubble").position.y, 1);
		OnTo("ToxicBubble", 1.5f);
		GP_ToxicBubble toxic = Prop("ToxicBubble").GetComponent<GP_ToxicBubble>();
		Assert.Equal(GP_ToxicBubble.States.Exploded, toxic._currentState);
		Assert.Equal(100, toxic.ParticlesToExplode.particleCount);
		OnTo("FallingPillar", 3.5f);
		// Three and a half seconds let the pillar fall to its resting angle of 325 degrees.
		Assert.Equal(325f, Prop("PillarToFall").localEulerAngles.z, 1);
		OnTo("CaveOpen", 1.5f);
		Assert.Equal(8f, Prop("CaveOpen").Find("Pillar_Top").localPosition.y, 1);
		OnTo("CaveClose", 1.5f);
		Assert.Equal(2f, Prop("CaveClose").Find("Pillar_Top").localPosition.y, 1);
		OnTo("TimeWarp", 0.1f);
		// The warp slows time at once and gives it back, at exactly 1, within three more seconds.
		Assert.True(Time.timeScale < 1);
		Do("wait 3");
		Assert.Equal(1f, Time.timeScale);

		Vector3 quad = Prop("MovingQuad").position, chaser = Prop("Chaser").position;
		// Passing from 2.5 left to 1.5 right of the quad bends its mesh, so vertex 1 leaves its
		// resting x of 0.5.
		Put(quad + Vector3.left * 2.5f, 0.05f);
		Put(quad + Vector3.right * 1.5f, 0.05f);
		Assert.NotEqual(0.5f, Prop("Quad0").GetComponent<MeshFilter>().mesh.vertices[1].x);
		// Two units left of the chaser; within 0.3 s it has moved more than half a unit the same
		// way.
		Put(chaser + Vector3.left * 2, 0.3f);
		Assert.True(Prop("Chaser").position.x < chaser.x - 0.5f);
		Assert.InRange(Prop("SplineWalker").position.x, 243.1f, 245.9f);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void SwitchOpensTheDoorAndStartsTheHazardsAndTheOtherTriggersAnswer()
	{
		Fly("Runner_levels", 0);
		OnTo("Switch", 2.5f);
		Assert.False(Prop("Door").Find("DoorCollider").gameObject.activeSelf);
		// Each hazard the switch starts is a DeactivateSelf object, so at least two must exist
		// now.
		Assert.True(Object.FindObjectsOfType<DeactivateSelf>().Length >= 2);
		OnTo("Gate", 0.1f);
		// Within 0.1 s the gate has moved away from its closed height of 60.
		Assert.NotEqual(60f, Prop("GateObject").position.y);
		OnTo("StormTrigger");
		Assert.True(GameManager.gameManager.thunderStorm.IsStormy);
		OnTo("Secret");
		Assert.Contains("Secrets!", Look());
		OnTo("ParticleTrigger");
		Assert.Equal(100, Prop("ParticleTrigger").GetComponent<ParticleSystem>().particleCount);
		OnTo("CoverTrigger", 0.4f);
		Assert.True(Prop("Cover").GetComponent<SpriteRenderer>().color.a < 0.9f);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void EndlessTrackIsLaidAndDropsItsRocksAsThePilotGoes()
	{
		Fly("Runner");
		// The endless track starts with three pieces laid 20 apart, at x 0, 20 and 40.
		Assert.Equal(new[] { 0f, 20f, 40f }, Object.FindObjectsOfType<PoolObject>().Select(p => p.transform.position.x).OrderBy(x => x));
		Do("hold 5");
		Transform rock = Object.FindObjectOfType<FallingRock>().transform;
		Assert.Equal(45f, rock.position.x, 1);
		// Every hill under WorldLooper has been moved on past local x 15 as the pilot flew.
		Assert.True(Prop("WorldLooper").Cast<Transform>().All(hill => hill.localPosition.x > 15));
		// 3.5 units above the rock counts as a close call, which slows time.
		Put(rock.position + Vector3.up * 3.5f, 0.1f);
		Assert.True(Time.timeScale < 1);
		Assert.Empty(EngineLoop.Exceptions);
	}

	/// <summary>
	/// Built objects default to y 300, high above the level and clear of its props; with a null
	/// parent the local position is the world position.
	/// </summary>
	static GameObject At(string name, Transform parent, float x, float y = 300)
	{
		GameObject go = Example.Build.Obj(name, parent);
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	/// <summary>A door high above the level: a collider and a graphic, as TriggerSystemChild finds them.</summary>
	static TriggerSystemChild Door(string name, Transform parent, float x)
	{
		GameObject door = At(name, parent, x);
		At("Collider", door.transform, 0, 0).AddComponent<BoxCollider2D>();
		At("Graphic", door.transform, 0, 0).AddComponent<SpriteRenderer>();
		return door.AddComponent<TriggerSystemChild>();
	}

	[Fact]
	public void DoorsTakeTheirStartStateAndTurnFromTheirOwnAngle()
	{
		Fly("Runner_levels", 0);
		TriggerSystemChild once = Door("Once", null, 0), turn = Door("Turn", null, 10);
		once.CanBeTriggerdMultipleTimes = false; // starts open, closes once
		// This door turns instead of vanishing and starts inactive, so it must keep its 20 degree
		// tilt until triggered.
		turn._dissapear = false; turn._rotate = true; turn.StartActive = false;
		turn.transform.localEulerAngles = new Vector3(0, 30, 20);
		Do("wait 1.2");
		Assert.False(once.collider.activeSelf);
		Assert.InRange(Quaternion.Angle(Quaternion.Euler(0, 30, 20), turn.transform.localRotation), 0f, 0.5f);
		once.Triggered();
		turn.Triggered();
		Do("wait 1.2");
		Assert.True(once.collider.activeSelf);
		// Once triggered, the door turns 90 degrees from its own angle: z goes from 20 to 110
		// while y stays 30, to within half a degree.
		Assert.InRange(Quaternion.Angle(Quaternion.Euler(0, 30, 110), turn.transform.localRotation), 0f, 0.5f);
	}

	[Fact]
	public void SwitchesReArmEachOtherAndASecondPressRunsOneSpawner()
	{
		Fly("Runner_levels", 0);
		TriggerSystem system = At("Switches", null, 0).AddComponent<TriggerSystem>();
		// Two switches at x 0 and 10 share the system with a door at x 20, all high above the
		// level.
		UniversalTrigger[] switches = { At("A", system.transform, 0, 0).AddComponent<UniversalTrigger>(), At("B", system.transform, 10, 0).AddComponent<UniversalTrigger>() };
		foreach (UniversalTrigger s in switches)
		{
			s.gameObject.AddComponent<SpriteRenderer>();
			// A sprite and a trigger collider let the pilot press the switch;
			// IsTriggedByOtherTriggers lets one switch re-arm the other.
			s.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
			s.IsTriggedByOtherTriggers = true;
		}
		TriggerSystemChild door = Door("Door", system.transform, 20);
		Do("wait 0.1");
		foreach (string name in new[] { "A", "B", "A" }) OnTo(name, 0.2f); // B re-arms A
		Assert.True(door.collider.activeSelf);

		UniversalTrigger first = Prop("Switch").GetComponent<UniversalTrigger>();
		first.ResetAfterTime = true; first.TimedReset = 0.3f; // pressed twice: one hazard a second
		OnTo("Switch", 0.5f);
		// Five units to the left takes the pilot off the switch, so the next visit counts as a
		// second press.
		Put(Prop("Switch").position + Vector3.left * 5, 0.1f);
		OnTo("Switch", 0.6f);
		Assert.Equal(2, Object.FindObjectsOfType<DeactivateSelf>().Length);
	}

	[Fact]
	public void ReturningPilotKeepsTheQuadBentAndTheTimeWarpWhole()
	{
		Fly("Runner_levels", 0);
		Vector3 quad = Prop("MovingQuad").position;
		Put(quad + Vector3.left * 2.5f, 0.05f);
		Put(quad + Vector3.right * 1.5f, 0.05f);
		Put(quad + Vector3.up * 10, 0.3f); // out, and back before the reset's second is over
		Put(quad + Vector3.left * 2.5f, 0.05f);
		// Four more passes of 0.3 s each keep bending the quad while the pilot stays close to it.
		for (int i = 0; i < 4; i++) Put(quad + Vector3.right * 1.5f, 0.3f);
		Put(quad + Vector3.right * 0.5f, 0.05f);
		// Vertex 1 ends at x -2, to one decimal, instead of going back to 0.5.
		Assert.Equal(-2f, Prop("Quad0").GetComponent<MeshFilter>().mesh.vertices[1].x, 1);

		OnTo("TimeWarp", 1); // back before the first warp's 2 s are over
		Put(Prop("TimeWarp").position + Vector3.up * 10, 1);
		OnTo("TimeWarp", 0.4f);
		Assert.True(Time.timeScale < 1);

		// Neighbors: only the colliders of the last query count.
		Surroundings flock = At("Flock", null, 0).AddComponent<Surroundings>();
		flock.searchRadius = 3;
		// One unit to the right of the pilot, within the radius of 3, so the pilot's collider
		// counts.
		flock.transform.position = Pilot.transform.position + Vector3.right;
		Assert.NotEqual(Vector3.zero, flock.CounterVector());
		flock.transform.position += Vector3.up * 1000;
		Assert.Equal(Vector3.zero, flock.CounterVector());
	}

	[Fact]
	public void PoolPlacesAnyPieceAndCreatesByDropRateAndACloseCallEndsWithItsRock()
	{
		Fly("Runner");
		ObjectPool pool = Object.FindObjectOfType<ObjectPool>();
		// The pool's piece with the greatest x, which is the one laid last.
		PoolObject Last() => pool.GetComponentsInChildren<PoolObject>().OrderBy(p => p.transform.position.x).Last();
		bool again = false; // a recycled piece may come straight back
		for (int i = 0; i < 10; i++)
		{
			PoolObject placed = Last();
			pool.RecycleObject(placed);
			// This is true when the piece just recycled is laid again as the last piece.
			again |= Last() == placed;
		}
		Assert.True(again);

		// The copy is the level's first piece with a drop rate of 50; it is kept inactive so that
		// only the pool brings it out.
		PoolObject piece = pool.Levels[0].LevelObjects[0], heavy = Object.Instantiate(piece);
		heavy.gameObject.SetActive(false);
		heavy.name = "Heavy"; heavy.DropRate = 50;
		ObjectPool typed = At("TypedPool", null, 0).AddComponent<ObjectPool>();
		typed.UseTypes = true; // runs empty at once: creates pieces, mostly the heavy one
		// With no pieces to start and six wanted on screen, the pool must create every piece
		// itself.
		typed.Levels = new List<LevelAssets> { new LevelAssets { InitialAmount = 0, AmountOnScreen = 6, LevelObjects = new List<PoolObject> { piece, heavy } } };
		Do("wait 0.1");
		Assert.True(typed.GetComponentsInChildren<PoolObject>().Count(p => p.name == "Heavy") > 2);

		GameObject rock = At("Boulder", null, 0, 0);
		rock.tag = "Obstacle";
		rock.AddComponent<CircleCollider2D>();
		// Forty units ahead of the pilot, with the "Obstacle" tag and a collider, so flying close
		// over it counts as a close call.
		rock.transform.position = Pilot.transform.position + Vector3.right * 40;
		Put(rock.transform.position + Vector3.up * 3.5f, 0.1f);
		Assert.True(Time.timeScale < 1);
		Object.Destroy(rock);
		Put(rock.transform.position + Vector3.up * 3.5f, 0.1f);
		// Once the boulder is gone, the same spot no longer slows time.
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void BubbleWithoutParticlesExplodesAndRegrowsFromNothing()
	{
		Fly("Runner_levels", 0);
		OnTo("BareBubble", 1.5f);
		GP_ToxicBubble bubble = Prop("BareBubble").GetComponent<GP_ToxicBubble>();
		Assert.Equal(GP_ToxicBubble.States.Exploded, bubble._currentState);
		// Without particles the bubble still explodes and hides its death center.
		Assert.False(bubble.DeathCenter.activeSelf);
		Do("wait 10");
		Assert.Equal(GP_ToxicBubble.States.Enable, bubble._currentState);
		// Ten seconds later it is growing back from under half its scale and half its alpha, and
		// two seconds after that it is waiting again.
		Assert.True(bubble.sp.transform.localScale.x < 0.5f && bubble.sp.color.a < 0.5f);
		Do("wait 2");
		Assert.Equal(GP_ToxicBubble.States.Waiting, bubble._currentState);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void CoverFadesBackToItsActiveColourAndABlockAtTheSceneRootBounces()
	{
		Fly("Runner_levels", 0);
		OnTo("CoverTrigger", 0.6f);
		Put(Prop("CoverTrigger").position + Vector3.up * 10, 0.6f);
		// After the pilot leaves the trigger, the cover fades back to its active alpha of 0.8.
		Assert.Equal(0.8f, Prop("Cover").GetComponent<SpriteRenderer>().color.a, 2);
		Put(Prop("BounceBlock").position + Vector3.up, 0.1f);
		// BounceBlock sits at the scene root, and landing on it throws the pilot off at a speed
		// above 10.
		Assert.True(Pilot.GetComponent<Rigidbody2D>().velocity.magnitude > 10);
		Assert.Empty(EngineLoop.Exceptions);
	}
}
