/*
 * Plays each job of the game start to finish through the Play helpers, which run a number of
 * frames with input held for each Enter line and read the live scene back. Every test calls Begin
 * first, so it starts from a freshly loaded world01 with settled trash. The tests then check
 * positions, state, inventory and counters on the GameManager and TrashManager.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One test a job of the game, played through the example's levels.</summary>
public class JobTests : Play
{
	[Fact]
	public void Start_ManagersComeUpAndTrashFromTheXmlLiesInBothZones()
	{
		Begin();
		Assert.NotNull(Game);
		var trash = Ground();
		Assert.Equal(Trash.trashCount, trash.Count);
		// The spawned trash is checked against two zones, each within 8 units on the ground plane
		// of x = -15 or 15 at z = -20.
		Assert.Contains(trash, i => Flat(i.transform.position, new Vector3(-15, 0, -20)) <= 8);
		Assert.Contains(trash, i => Flat(i.transform.position, new Vector3(15, 0, -20)) <= 8);
		Assert.All(trash, i => Assert.Equal(0.07f, i.transform.position.y, 3));
		ItemInfo apple = trash.First(i => i.sp.name == "apple");
		Assert.Equal("Apple core", apple.name);
		Assert.StartsWith("Bitten twice", apple.flavorText);
		Assert.True(apple.edible);
		Assert.False(trash.First(i => i.sp.name == "can").edible);
	}

	[Fact]
	public void Walk_ForwardAtSpeedUntilAWallAndBackAway()
	{
		Begin();
		// Walk(4) holds Vertical for round(4 / 0.08) = 50 frames at 0.08 a frame, so the player
		// ends exactly at z = 4.
		Walk(4);
		Assert.Equal(4, Player.position.z, 3);
		Walk(8);
		float stopped = Player.position.z;
		// Walk(8) asks for z = 12, but the player halts just short of a wall at about z = 7.
		Assert.InRange(stopped, 6.9f, 7.0f);
		Enter("10 Vertical=-1");
		// Ten frames backwards at the same 0.08 a frame move the player 0.8 away from the wall.
		Assert.Equal(stopped - 0.8f, Player.position.z, 3);
	}

	[Fact]
	public void Look_MouseXTurnsThePlayerAndTheCamerasStandAQuarterTurnApart()
	{
		Begin();
		Enter("1 Mouse_X=6");
		// A Mouse_X of 6 held for one frame turns the player 30 degrees, which is 5 degrees a
		// unit, as Turn in Play assumes.
		Assert.Equal(30, Player.eulerAngles.y, 3);
		Transform[] cameras = Game.cMan.cameras;
		for (int i = 0; i < 4; i++)
			Assert.Equal(0, Mathf.DeltaAngle(30 - 90 * i, cameras[i].eulerAngles.y), 2);
		Assert.Equal(4.418f, Vector3.Distance(cameras[0].position, Player.position + new Vector3(0.05f, 0.3f, 0)), 2);
	}

	[Fact]
	public void Inspect_OnlyWithinReachShowsTheFlavourTextAndAlpha1ShowsTheKeptItem()
	{
		Begin();
		ItemInfo item = Ground().OrderBy(i => Flat(i.transform.position, Player.position)).First();
		// Stopping 1.5 from the item leaves it out of reach, so Interact keeps the game in
		// walking, and only the item cursor moves, 0.3 below the item.
		WalkUpTo(item.transform.position, 1.5f);
		Enter("30 Interact");
		Assert.Equal(GameManager.GameState.walking, Game.curState);
		Assert.Equal(item.transform.position.y - 0.3f, Game.itemCursor.position.y, 2);
		Inspect();
		Assert.Equal(item.flavorText, ItemText);
		// Y closes the item text, and Alpha1 then reopens the same item from slot 1 with its
		// flavour text.
		Enter("1 Y");
		Assert.Equal("", ItemText);
		Enter("1 Alpha1");
		Assert.Equal(GameManager.GameState.interacting, Game.curState);
		Assert.Equal(item.flavorText, ItemText);
		Enter("1 Y");
		Assert.Equal(new[] { item.transform }, Game.invItems);
	}

	[Fact]
	public void ItemActions_DropKeepEatAndBurnByKeyAndByButton()
	{
		Begin();
		int count = Trash.trashCount;
		ItemInfo item = Inspect(i => !i.edible);
		// Space drops the inspected item back onto the ground at y = 0.07 and returns to walking.
		Enter("20 Space");
		Assert.Equal(GameManager.GameState.walking, Game.curState);
		Assert.Equal(0.07f, item.transform.position.y, 3);
		Enter("2 Interact");
		Enter("1 KeepButton");
		Assert.Equal(new[] { item.transform }, Game.invItems);
		Enter("2 Alpha1");
		Enter("20 DropButton");
		Assert.Empty(Game.invItems);
		Enter("2 Interact");
		// U and the Eat button are both tried on a non-edible item, and the game stays interacting
		// without eating it.
		Enter("1 U");
		Enter("1 EatButton");
		Assert.Equal(GameManager.GameState.interacting, Game.curState);
		Enter("1 I");
		Assert.False(item);
		Assert.Equal(29, Game.incineratorCharges);
		Assert.Equal(1, Game.trashBurnedToday);
		Inspect(i => i.edible);
		Enter("1 U");
		Assert.True(Game.hasEatenToday);
		// One item burned and one eaten leave the trash count two below its start.
		Assert.Equal(count - 2, Trash.trashCount);
		Game.incineratorCharges = 0;
		item = Inspect();
		Enter("1 I");
		Enter("1 BurnButton");
		Assert.True(item);
		Assert.Equal(GameManager.GameState.interacting, Game.curState);
		Assert.Equal(count - 2, Trash.trashCount);
	}

	[Fact]
	public void Day_AdvancesOnlyWhileWalkingTintsTheLightAndDrainsTheIncineratorLate()
	{
		Begin();
		Color sky = Game.cMan.cameras[2].camera.backgroundColor;
		Inspect();
		Game.dayLengthInMinutes = 0.1f;
		float time = Game.timeNum;
		// The day clock does not move while the player is inspecting, so time stays unchanged
		// across 100 frames.
		Enter("100");
		Assert.Equal(time, Game.timeNum);
		Enter("1 Space");
		Enter("99");
		time = Game.timeNum;
		Assert.InRange(time, 0.35f, 0.36f);
		// Fog density is the lerp from 0.014 to 0.010 at the current time of day.
		Assert.Equal(Mathf.Lerp(0.014f, 0.010f, time), RenderSettings.fogDensity, 4);
		Assert.InRange(new HSBColor(RenderSettings.ambientLight).b, 0.9f, 0.99f);
		Assert.NotEqual(sky, Game.cMan.cameras[2].camera.backgroundColor);
		while (Game.timeNum < 0.59f) Enter("1");
		Assert.Equal(30, Game.incineratorCharges);
		Enter("460");
		Assert.Equal(26, Game.incineratorCharges);
	}

	[Fact]
	public void GoHomeAndBack_TheDoorLoadsTheOtherLevelAndKeptItemsComeAlong()
	{
		Begin();
		Inspect();
		Enter("1 Y");
		Transform kept = Game.invItems[0];
		WalkUpTo(new Vector3(10, 0, 0), 2.4f);
		// Stepping into the door and back out twice, without staying long enough, must not load
		// the other level.
		for (int visit = 0; visit < 2; visit++)
		{
			Enter("6 Vertical=1");
			Enter("6 Vertical=-1");
		}
		Enter("40");
		Assert.Equal("world01", Application.loadedLevelName);
		Enter("30 Vertical=1");
		// Staying in the door starts exactly one coroutine, and 50 frames later the apartment is
		// loaded in the indoors state.
		Assert.Single(Host.routines);
		Enter("50");
		Assert.Equal("apartment", Application.loadedLevelName);
		Assert.Equal(GameManager.GameState.indoors, Game.curState);
		Assert.True(kept);
		Enter("60 Vertical=1");
		Enter("40");
		Assert.Equal("world01", Application.loadedLevelName);
		Assert.Equal(GameManager.GameState.walking, Game.curState);
		// Kept items survive both level loads, and slot 1 still shows their text.
		Assert.Equal(new[] { kept }, Game.invItems);
		Enter("1 Alpha1");
		Assert.Equal(kept.GetComponent<ItemInfo>().flavorText, ItemText);
	}

	[Fact]
	public void Sleep_AtHomeLateInTheDayAfterEatingPaysAndStartsTheNextDay()
	{
		Begin();
		Inspect(i => i.edible);
		Enter("1 U");
		Game.dayLengthInMinutes = 0.1f;
		// Weekday 6 with a short day is used so that the sleep after 250 frames wraps the week
		// back to 0.
		Game.weekDay = 6;
		Enter("250");
		WalkUpTo(new Vector3(10, 0, 0), 1);
		Enter("50");
		Assert.Equal(GameManager.GameState.indoors, Game.curState);
		// Eating and coming home late pays 15 credits, refills the incinerator to 30 and resets
		// the clock and the eaten flag.
		Assert.InRange(Game.municipalCredits, 15, 15.01f);
		Assert.Equal(30, Game.incineratorCharges);
		Assert.Equal(0, Game.timeNum);
		Assert.Equal(0, Game.weekDay);
		Assert.False(Game.hasEatenToday);
	}

	[Fact]
	public void Expiry_LooseTrashNearACameraGoesAndKeptTrashStays()
	{
		Begin();
		Inspect();
		Enter("1 Y");
		Transform kept = Game.invItems[0];
		// After 32500 frames every loose item has expired, so the kept item is the only trash left
		// in the count.
		Enter("32500");
		Assert.True(kept);
		Assert.Empty(Ground());
		Assert.Equal(1, Trash.trashCount);
	}

	[Fact]
	public void GoalMarker_SinksWithTheDayAndOnceFoundStaysFoundAfterALoad()
	{
		Begin();
		Transform marker = GameObject.Find("Goal").transform;
		Enter("500");
		// The goal marker sinks as the day passes, with y = 1 - 1.6 * timeNum.
		Assert.Equal(1 - 1.6f * Game.timeNum, marker.position.y, 3);
		Assert.False(Game.tempGoals[0]);
		WalkUpTo(marker.position, 1.2f);
		Enter("1");
		Assert.True(Game.tempGoals[0]);
		Assert.True(marker.light.enabled);
		// Backspace reloads world01, and the fresh goal is still marked found.
		Enter("1 Backspace");
		Enter("1");
		Assert.True(GameObject.Find("Goal").GetComponent<ShapeGoalTemp>().found);
	}

	[Fact]
	public void Characters_ShowTheirSheetFlipWithTheCameraAndFaceFront()
	{
		// Seed 2 is passed so that a character sprite appears in the scene.
		Begin(2);
		GameObject sprite = GameObject.Find("Sprite");
		Assert.Matches("^char_00[1-9]_0$", sprite.GetComponent<SpriteRenderer>().sprite.name);
		Animator animator = sprite.GetComponent<Animator>();
		Turn(30);
		Enter("1");
		float side = sprite.transform.localScale.x;
		Turn(-60);
		Enter("1");
		// Turning from 30 to -30 degrees mirrors the sprite by negating its x scale.
		Assert.Equal(-side, sprite.transform.localScale.x);
		Assert.False(animator.GetBool("front"));
		Turn(-120);
		Enter("1");
		// A further turn of -120 degrees shows the sprite's front animation.
		Assert.True(animator.GetBool("front"));
	}

	[Fact]
	public void Billboard_TheSignTurnsToCameraZeroUprightWhileFlattened()
	{
		Begin();
		Transform sign = GameObject.Find("Sign").transform, camera = Game.cMan.cameras[0];
		Vector3 to = camera.position - sign.position;
		// The sign's yaw matches the ground heading from the sign to camera 0, with zero pitch
		// while flattened.
		Assert.Equal(0, Mathf.DeltaAngle(sign.eulerAngles.y, Heading(to)), 2);
		Assert.Equal(0, Mathf.DeltaAngle(0, sign.eulerAngles.x), 3);
		sign.GetComponent<BillboardFaceCamera>().flatten = false;
		Enter("1");
		// Without flattening, the sign pitches more than 5 degrees to face the camera.
		Assert.True(Mathf.DeltaAngle(0, sign.eulerAngles.x) < -5);
	}

	[Fact]
	public void Scenery_FollowsBobsSpinsAndHides()
	{
		Begin();
		Turn(45);
		Walk(2);
		Vector3 sea = GameObject.Find("Sea").transform.position, player = Player.position;
		// The sea stays under the player at y = -2.
		Assert.Equal(new Vector3(player.x, -2, player.z), sea);
		Transform windmill = GameObject.Find("Windmill").transform, buoy = GameObject.Find("Buoy").transform;
		float turned = windmill.eulerAngles.y, low = 0, high = -2;
		for (int i = 0; i < 200; i++)
		{
			Enter("1");
			low = Mathf.Min(low, buoy.position.y);
			high = Mathf.Max(high, buoy.position.y);
		}
		// Over 200 frames the windmill turns 120 degrees, and the buoy bobs between about -1 and
		// -0.92.
		Assert.Equal(120, Mathf.DeltaAngle(turned, windmill.eulerAngles.y), 2);
		Assert.InRange(low, -1, -0.99f);
		Assert.InRange(high, -0.921f, -0.92f);
		GameObject markers = GameObject.Find("Markers");
		Assert.False(markers.renderer.enabled);
		Assert.False(GameObject.Find("Marker").renderer.enabled);
		Assert.False(GameObject.Find("Flag").renderer.enabled);
	}

	[Fact]
	public void Backspace_ReloadsWorld01()
	{
		Begin();
		Transform before = Player;
		Walk(2);
		Enter("1 Backspace");
		// The old player object is destroyed on reload, and the new one starts at the origin.
		Assert.False(before);
		Assert.Equal("world01", Application.loadedLevelName);
		Assert.Equal(Vector3.zero, Player.position);
	}
}
