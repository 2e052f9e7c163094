/*
 * Checks the rules behind the jobs, through direct calls and short scripted play: colour
 * conversion, world wrap and mud, camera limits, the inventory cap, the sleep pay conditions,
 * trash spawning, ground height and goal blinking.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and limits that the jobs rest on.</summary>
public class RuleTests : Play
{
	[Fact]
	public void HSBColor_ConvertsEachHueSectorBothWaysAndLerpsAroundBlackAndGrey()
	{
		HSBColor black = HSBColor.FromColor(new Color(0, 0, 0, 0.5f));
		// Black keeps its alpha and comes out with hue, saturation and brightness all zero.
		Assert.Equal((0f, 0f, 0f, 0.5f), (black.h, black.s, black.b, black.a));
		HSBColor grey = new HSBColor(new Color(0.5f, 0.5f, 0.5f));
		Assert.Equal((0f, 0f, 0.5f), (grey.h, grey.s, grey.b));
		var hues = new[] {
			(new Color(1, 0, 0), 0f), (new Color(0.8f, 0.4f, 0.2f), 20f), (new Color(1, 1, 0), 60f), (new Color(0, 1, 0), 120f),
			(new Color(0, 1, 1), 180f), (new Color(0, 0, 1), 240f), (new Color(1, 0, 1), 300f), (new Color(1, 0, 0.5f), 330f) };
		// Each listed colour converts to its hue in degrees / 360 and back, and is compared after
		// rounding to 4 places.
		foreach (var (color, degrees) in hues)
		{
			HSBColor hsb = HSBColor.FromColor(color);
			Assert.Equal(degrees / 360, hsb.h, 4);
			Color back = hsb.ToColor();
			Assert.Equal((color.r, color.g, color.b), (Round(back.r), Round(back.g), Round(back.b)));
		}
		HSBColor blue = new HSBColor(2 / 3f, 1, 1), dark = new HSBColor(0.3f, 0.2f, 0), pale = new HSBColor(0.3f, 0, 1);
		// Lerping with zero-brightness dark takes blue's hue and saturation and halves brightness,
		// in either order.
		foreach (HSBColor mixed in new[] { HSBColor.Lerp(dark, blue, 0.5f), HSBColor.Lerp(blue, dark, 0.5f) })
			Assert.Equal((blue.h, blue.s, 0.5f), (mixed.h, mixed.s, mixed.b));
		foreach (HSBColor mixed in new[] { HSBColor.Lerp(pale, blue, 0.5f), HSBColor.Lerp(blue, pale, 0.5f) })
			Assert.Equal((blue.h, 0.5f), (mixed.h, mixed.s));
		// Hue lerps take the shorter way round the circle, so 0.95 and 0.15 meet at 0.05 rather
		// than 0.55.
		Assert.Equal(0.05f, HSBColor.Lerp(new HSBColor(0.95f, 1, 1), new HSBColor(0.15f, 1, 1), 0.5f).h, 4);
	}

	static float Round(float f) { return (float)System.Math.Round(f, 4); }

	[Fact]
	public void Walk_WrapsAcrossTheWestAndSouthEdgesAndSlowsToAThirdInMud()
	{
		Begin();
		Turn(-90);
		// Walking west off the edge lands the player facing 0 degrees at z = -29.04.
		Walk(31);
		Assert.Equal(0, Mathf.DeltaAngle(0, Player.eulerAngles.y), 2);
		Assert.Equal(0, Player.position.x, 2);
		Assert.Equal(-29.04f, Player.position.z, 2);
		Turn(180);
		Walk(2);
		Assert.Equal(90, Player.eulerAngles.y, 2);
		Assert.Equal(-29.04f, Player.position.x, 2);
		Assert.Equal(0, Player.position.z, 2);
		Begin();
		WalkUpTo(new Vector3(-10, 0, 10), 2);
		Vector3 at = Player.position;
		// Walking 2.4 (30 frames) in the mud near (-10, 10) covers only 0.8, a third of the normal
		// distance.
		Walk(2.4f);
		Assert.Equal(0.8f, Vector3.Distance(at, Player.position), 2);
	}

	[Fact]
	public void Cameras_PitchStaysClampedAWallPullsTheCameraInAndALookoutRaisesIt()
	{
		Begin();
		Transform camera = Game.cMan.cameras[0];
		Enter("10 Mouse_Y=-100");
		// Pitch is clamped, so the camera stays between 0.8 and 3.5 above the player.
		Assert.Equal(3.5f, camera.position.y - Player.position.y, 3);
		Enter("10 Mouse_Y=100");
		Assert.Equal(0.8f, camera.position.y - Player.position.y, 3);
		Walk(8);
		Turn(180);
		// Turned back toward the wall, the camera is pulled in to z = 7.5.
		Assert.Equal(7.5f, camera.position.z, 3);
		WalkUpTo(new Vector3(-10, 0, 0), 1);
		Enter("100");
		// Near (-10, 0, 0) the minimum camera angle becomes -1.1, and it returns to -0.5 after
		// walking away.
		Assert.Equal(-1.1f, Game.cMan.minCamAngle, 3);
		Assert.Equal(1.4f, camera.position.y - Player.position.y, 3);
		Enter("30 Vertical=-1");
		Enter("100");
		Assert.Equal(-0.5f, Game.cMan.minCamAngle, 3);
	}

	[Fact]
	public void Keep_HoldsAtMostFiveItems()
	{
		Begin();
		for (int i = 0; i < 5; i++)
		{
			Inspect();
			Enter("1 Y");
		}
		Inspect();
		Enter("1 Y");
		// The sixth item is refused by both Y and the Keep button, leaving five kept items and the
		// game still interacting.
		Enter("1 KeepButton");
		Assert.Equal(5, Game.invItems.Count);
		Assert.Equal(GameManager.GameState.interacting, Game.curState);
	}

	[Fact]
	public void Sleep_PaysOnlyPastThreeQuartersOfTheDayAfterEating()
	{
		Begin();
		GameManager game = Game;
		game.timeNum = 0.8f;
		game.Sleep();
		game.hasEatenToday = true;
		game.timeNum = 0.7f;
		game.Sleep();
		// Sleeping pays nothing either without eating or before three quarters of the day has
		// passed.
		Assert.Equal((0f, 0.7f, 3), (game.municipalCredits, game.timeNum, game.weekDay));
		game.timeNum = 0.8f;
		game.trashBurnedToday = 7;
		game.incineratorCharges = 2;
		game.Sleep();
		// The 7 burns add at most 7 / 3 to the 15 credits.
		Assert.InRange(game.municipalCredits, 15, 15 + 7 / 3f);
		Assert.Equal((0f, 4, 30, 0, false), (game.timeNum, game.weekDay, game.incineratorCharges, game.trashBurnedToday, game.hasEatenToday));
	}

	[Fact]
	public void SpawnTrash_ThinsOutTowardTheTargetAndStopsAtIt()
	{
		Begin();
		TrashManager trash = Trash;
		trash.trashCount = trash.trashTargetAmount;
		trash.SpawnTrash(1.6f);
		// At the target amount, SpawnTrash adds nothing.
		Assert.Equal(trash.trashTargetAmount, trash.trashCount);
		int most = 0;
		for (int i = 0; i < 20; i++)
		{
			trash.trashCount = trash.trashTargetAmount / 2;
			trash.SpawnTrash(1.6f);
			most = System.Math.Max(most, trash.trashCount - trash.trashTargetAmount / 2);
		}
		// From half the target, a single call adds between 1 and 10 items across 20 tries.
		Assert.InRange(most, 1, 10);
	}

	[Fact]
	public void GroundPosition_TheHighestBlockBelowOrTheOriginOffTheGround()
	{
		Begin();
		Assert.Equal(new Vector3(3, 0, -3), Game.GetGroundPosition(new Vector2(3, -3)));
		Assert.Equal(2, Game.GetGroundPosition(new Vector2(0, 8)).y);
		// Off the ground the result is the origin, and on a block it is the top of that block, as
		// at (0, 8) with y = 2.
		Assert.Equal(Vector3.zero, Game.GetGroundPosition(new Vector2(50, 50)));
	}

	[Fact]
	public void GoalMarker_BlinksLateInTheDayWhileNotFound()
	{
		Begin();
		Game.dayLengthInMinutes = 0.1f;
		Enter("215");
		GameObject goal = GameObject.Find("Goal");
		var alphas = Enumerable.Range(0, 6).Select(i => { Enter("1"); return goal.renderer.material.color.a; }).ToList();
		Assert.True(goal.GetComponent<Light>().enabled);
		Assert.Contains(0, alphas);
		// Late in the day, six frames of alpha include 0 and at least five distinct values.
		Assert.InRange(alphas.Distinct().Count(), 5, 6);
		Assert.False(goal.GetComponent<ShapeGoalTemp>().found);
	}
}
