// S8: the visual helpers do their work on the stand-ins where the scenes hold them.
using System.Linq;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Each test finds the one instance of a visual helper in a scene, calls its methods directly or
/// lets time pass, and checks what it changed.
/// </summary>
public class VisualTests : Play
{
	/// <summary>
	/// This returns the first instance found or null, so each test expects just one of each helper
	/// in its scene.
	/// </summary>
	static T One<T>() where T : Component => Object.FindObjectOfType<T>();

	[Fact]
	public void HubHelpersCountFadeColourAndMove()
	{
		Start();
		Do("wait 3");
		// After 3 s the counter reports 33.3 ms per frame, which is 1000 / 30 for the loop's 30
		// frames per second.
		Assert.Contains("text FPSText: 33.3 ms (30 fps)", Look());
		Assert.Equal(12, Object.FindObjectsOfType<TextMesh>().Count(t => t.text == "@"));

		GameObject subMenu = One<OpenSubMenu>().subMenu;
		Assert.False(subMenu.activeSelf);
		// Opening the sub-menu activates it and scales it up to 1 within 0.6 s.
		One<OpenSubMenu>().openSubMenu();
		Do("wait 0.6");
		Assert.True(subMenu.activeSelf);
		Assert.Equal(1f, subMenu.transform.localScale.x, 3);
		// Closing the menu hides it after a delay; the reopen that follows must not be switched
		// off when that delayed hide runs.
		One<OpenSubMenu>().CloseSubMenu();
		One<OpenSubMenu>().openSubMenu(); // reopened before the close's delayed hide
		Do("wait 0.6");
		Assert.True(subMenu.activeSelf);

		// The star is active when it is handed out and turns itself off after about a second;
		// asking again returns the same object, so the manager reuses it instead of creating a new
		// one.
		GameObject star = One<FX_UI_Manager>().FX_GetObject("FX_UI_Star");
		Assert.True(star.activeSelf);
		Do("wait 1.1");
		Assert.False(star.activeSelf);
		Assert.Same(star, One<FX_UI_Manager>().FX_GetObject("FX_UI_Star"));

		CountdownTimer timer = One<CountdownTimer>();
		// The fill shows the remaining share: 10 s with 2.5 s gone gives (10 − 2.5) / 10 = 0.75.
		timer.StartCountdown(10);
		timer.updateCountDown(2.5f);
		Assert.Equal(0.75f, timer.GetComponentsInChildren<Image>().First(i => i.name == "Fill").fillAmount, 3);
		timer.updateCountDown(10); // done: the next countdown runs on its own duration
		// The new 20 s run with 15 s gone gives (20 − 15) / 20 = 0.25, which shows the new
		// duration replaced the old 10 s.
		timer.StartCountdown(20);
		timer.updateCountDown(15);
		Assert.Equal(0.25f, timer.GetComponentsInChildren<Image>().First(i => i.name == "Fill").fillAmount, 3);

		Slider slider = One<SliderColor>().GetComponent<Slider>();
		// At value 0.5 the fill colour lies halfway between red and green.
		slider.value = 0.5f;
		Assert.Equal(Color.Lerp(Color.red, Color.green, 0.5f), slider.fillRect.GetComponent<Image>().color);

		One<UI_CameraMover>().GoToTarget(2);
		Assert.Equal(2, One<UI_CameraMover>().cameraRooms.CurrentRoomIndex);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void TownHelpersTintTurnMergeAndShowThoughts()
	{
		Start("StartScene");
		Do("wait 2");
		SkyColor sky = One<SkyColor>();
		Assert.Equal("Day", SkyColor.TimeOfDay);
		// After the 2 s wait, the sky is 2/60 of the way from Color_start to Color_mid; only the
		// red channel is compared, to 2 decimal places.
		Color expected = Color.Lerp(sky.Color_start, sky.Color_mid, 2f / 60);
		Assert.Equal(expected.r, Camera.main.backgroundColor.r, 2);
		// The ambient light is given the same colour as the camera background.
		Assert.Equal(Camera.main.backgroundColor, RenderSettings.ambientLight);
		One<TimeOfDay>().DisplayTime(SkyColor.TimeOfDay);
		Assert.Contains("text timeDisplay: Day", Look());

		LightController light = One<LightController>();
		// The glow stays off until TurnOn is called.
		Assert.False(light.Glow.activeSelf);
		light.TurnOn();
		Assert.True(light.Glow.activeSelf);
		Assert.InRange(One<RotateFan>().transform.eulerAngles.z, 75f, 85f);

		IconManager icons = One<IconManager>();
		icons.SetIcon(IconManager.WishIcons.ActiveWish);
		Assert.Same(icons.Wish_Active, icons.iconHolder.GetComponent<SpriteRenderer>().sprite);
		Sprite wish = Sprite.Blank("Wish");
		// Passing false selects the bad thought background, and after 1.6 s the bubble is visible
		// with the given icon.
		icons.ShowThought(wish, false);
		Do("wait 1.6");
		Assert.True(icons.thoughtBubble.activeSelf);
		Assert.Same(icons.thoughtBG_bad, icons.thoughtBubbleBG.sprite);
		Assert.Same(wish, icons.thoughtBubbleIcon.sprite);

		// The private wait-animation name is read by reflection; at least one pilot plays it on
		// track 0, and at least one plays "locked", while ?. skips pilots with no current entry.
		var wait = typeof(FlightAnimations).GetField("_waitAnimationName", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
		Assert.Contains(Object.FindObjectsOfType<FlightAnimations>(), a => a.skeletonAnimation.state.GetCurrent(0)?.Animation.Name == (string)wait.GetValue(a));
		Assert.Contains(Object.FindObjectsOfType<FlightAnimations>(), a => a.skeletonAnimation.state.GetCurrent(0)?.Animation.Name == "locked");

		// The combined rock mesh holds 8 vertices, and one of them sits at (3, 0, 0).
		Mesh rocks = One<MeshCombiner>().GetComponent<MeshFilter>().mesh;
		Assert.Equal(8, rocks.vertices.Length);
		Assert.Contains(new Vector3(3, 0, 0), rocks.vertices);
		SkinnedMeshRenderer house = One<MeshMerger>().GetComponent<SkinnedMeshRenderer>();
		// 12 triangle indices make 4 triangles, and the bones keep the order Wall then Roof.
		Assert.Equal(12, house.sharedMesh.triangles.Length);
		Assert.Equal(new[] { "Wall", "Roof" }, house.bones.Select(b => b.name));
		SpriteSeperator tree = One<SpriteSeperator>();
		// The separator turns off its own renderer, and its first child has an x scale of 2.
		Assert.False(tree.GetComponent<SpriteRenderer>().enabled);
		Assert.Equal(2f, tree.transform.GetChild(0).localScale.x);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void MovedTurnedAndScaledObjectsKeepTheirMergedMeshAndSpriteCopy()
	{
		Start("StartScene");
		GameObject pile = new GameObject("Pile");
		// The parent is moved, turned 90 degrees about z and scaled by 2, so the merge and the
		// sprite copy must both take its transform into account.
		pile.transform.SetPositionAndRotation(new Vector3(5, 1, 0), Quaternion.Euler(0, 0, 90));
		pile.transform.localScale = Vector3.one * 2;
		GameObject stone = new GameObject("Stone");
		stone.transform.SetParent(pile.transform, false);
		stone.transform.localPosition = new Vector3(2, 0, 0);
		stone.AddComponent<MeshFilter>().sharedMesh = One<MeshMerger>().transform.GetChild(0).GetComponent<MeshFilter>().sharedMesh;
		pile.AddComponent<MeshCombiner>();
		pile.AddComponent<SpriteRenderer>();
		// Stone is already child 0, so the copy made by the separator becomes child 1.
		Transform copy = pile.AddComponent<SpriteSeperator>().transform.GetChild(1);
		Do("wait 0.1");
		Assert.Equal(pile.transform.position, copy.position);
		Assert.Equal(pile.transform.rotation, copy.rotation);
		Assert.Contains(new Vector3(3, 1, 0), pile.GetComponent<MeshFilter>().mesh.vertices);
	}
	[Fact]
	public void RunnerHelpersPoolEffectsTintTheSkyAndZoom()
	{
		Start("Runner_levels");
		Do("wait 3");
		Assert.Equal(new Color(0.2f, 0.5f, 0.9f), RenderSettings.ambientSkyColor);

		FX_Manager fx = GameManager.gameManager.fx_Manager;
		// Placing an effect takes it out of the 45-entry pool, activates it at the given position
		// and tags it.
		Assert.Equal(45, fx.Prefab_Storage_FX.Count);
		GameObject pickup = fx.FX_Placement("FX_Pickup", new Vector3(4, 5, 0));
		Assert.True(pickup.activeSelf && pickup.CompareTag("FX_Pickup"));
		Assert.Equal(new Vector3(4, 5, 0), pickup.transform.position);
		Assert.Equal(44, fx.Prefab_Storage_FX.Count);
		GameObject second = fx.FX_Placement("FX_Pickup", Vector3.zero);
		// Both effects are out at once; after their particle systems stop, a single step returns
		// both, bringing the pool back to 45.
		pickup.GetComponent<ParticleSystem>().Stop(); second.GetComponent<ParticleSystem>().Stop();
		EngineLoop.Step();
		Assert.Equal(45, fx.Prefab_Storage_FX.Count);

		Assert.True(One<SpeedZoom>().currentZ < 0);
		// The background layers are sorted -10, -20 and -30 in child order.
		Assert.Equal(new[] { -10, -20, -30 }, One<RotateBackground>().GetComponentsInChildren<SpriteRenderer>().Select(r => r.sortingOrder));
		Camera.main.transform.position = new Vector3(5, 0, -10);
		// One step after the camera moves to x 5, the background has turned to 50 degrees about y.
		EngineLoop.Step();
		Assert.Equal(50f, One<RotateBackground>().transform.eulerAngles.y, 1);
		SpecialChargePanel charge = One<SpecialChargePanel>();
		// A half charge sets the slider to 0.5 and emits 500 particles; the next charge enables
		// ReleaseButton.
		charge.AddSlider(0.5f);
		Assert.Equal(0.5f, charge.chargeSlider.value);
		Assert.Equal(500, charge.FX_added.particleCount);
		charge.AddSlider(1f);
		Assert.True(charge.ReleaseButton.interactable);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void PilotHelpersCastRaysRaiseDustAndTurnBones()
	{
		Start("Runner_levels");
		Do("wait 3");
		FlightControlled pilot = GameManager.gameManager.localCharacter;
		ParticleSystem dust = One<DustEffect>().ParticleObject.GetComponent<ParticleSystem>();
		Assert.False(dust.emission.enabled);
		// Holding both controls near the ground starts the dust just below the pilot, and the
		// bottom ray hitting Ground is the one used as rayInfo.
		Do("hold 0.3 both");
		Assert.True(dust.emission.enabled && dust.isPlaying);
		Assert.InRange(dust.transform.position.y, -1.1f, -0.8f);
		Assert.Equal("Ground", pilot.rayInfoBottom.hitCollider.name);
		Assert.Same(pilot.rayInfoBottom, pilot.rayInfo);
		Assert.True(pilot.WallHit);
		Assert.InRange(pilot.GroundDistance, 0.85f, 1f);
		// After the ground is retagged NoEffect, the next hold raises no dust, so the tag decides
		// whether dust appears.
		pilot.rayInfoBottom.hitCollider.tag = "NoEffect";
		Do("hold 0.3 both");
		Assert.False(dust.emission.enabled);

		Do("hold 1 both");
		Do("hold 0.3 right");
		Assert.False(dust.emission.enabled);
		// GroundDistance scales the bottom hit over 20 units: a hit at 4 gives (20 − 4) / 20 =
		// 0.8.
		Assert.Equal((20 - pilot.rayInfoBottom.raycastHit.distance) / 20, pilot.GroundDistance, 3);
		Spine.Skeleton skeleton = pilot.Model.GetComponent<Spine.Unity.SkeletonAnimation>().skeleton;
		float armBack = skeleton.FindBone("arm_back").Rotation;
		// A negative NewRotation turns the arm, leg and head bones into the ranges checked below.
		Assert.True(pilot.NewRotation < 0);
		Assert.InRange(armBack, 0f, 39f);
		Assert.True(skeleton.FindBone("arm_front").Rotation < armBack);
		Assert.InRange(skeleton.FindBone("leg_back").Rotation, 90f, 124f);
		Assert.InRange(skeleton.FindBone("head").Rotation, -280f, -190f);
		Assert.Empty(EngineLoop.Exceptions);
	}
}
