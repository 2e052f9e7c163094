using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the example's levels with typed input lines, as a player at the keyboard would.</summary>
public abstract class Play
{
	protected static GameManager Game { get { return UnityEngine.Object.FindObjectOfType(typeof(GameManager)) as GameManager; } }
	protected static TrashManager Trash { get { return UnityEngine.Object.FindObjectOfType(typeof(TrashManager)) as TrashManager; } }
	protected static Transform Player { get { return GameObject.Find("Player").transform; } }
	protected static string ItemText { get { return GameObject.Find("ItemText").GetComponent<GUIText>().text; } }

	protected static void Enter(string line) { global::Game.Play(line); }

	/// <summary>Starts world01 and runs until the trash has spawned and settled.</summary>
	protected static void Begin(int seed = 1)
	{
		global::Game.Begin(seed);
		Enter("3");
	}

	/// <summary>Items lying in the world, not kept.</summary>
	protected static List<ItemInfo> Ground()
	{
		return GameObject.Live().Select(g => g.GetComponent<ItemInfo>()).Where(i => i && !Game.invItems.Contains(i.transform)).ToList();
	}

	protected static float Flat(Vector3 a, Vector3 b) { return Vector3.Distance(new Vector3(a.x, 0, a.z), new Vector3(b.x, 0, b.z)); }

	protected static void Turn(float degrees) { Enter("1 Mouse_X=" + (degrees / 5).ToString("R", CultureInfo.InvariantCulture)); }

	/// <summary>The heading, in degrees, of a direction on the ground plane.</summary>
	protected static float Heading(Vector3 direction) { return (float)(Math.Atan2(direction.x, direction.z) * 180 / Math.PI); }

	protected static void Face(Vector3 target) { Turn(Mathf.DeltaAngle(Player.eulerAngles.y, Heading(target - Player.position))); }

	/// <summary>Walks forward at full speed, 0.08 a frame.</summary>
	protected static void Walk(float distance) { Enter((int)Math.Round(distance / 0.08f) + " Vertical=1"); }

	protected static void WalkUpTo(Vector3 target, float stopAt)
	{
		Face(target);
		Walk(Flat(Player.position, target) - stopAt);
	}

	/// <summary>Walks to the nearest item on the ground that fits and inspects it; the item canvas shows from the second frame.</summary>
	protected static ItemInfo Inspect(Func<ItemInfo, bool> fits)
	{
		ItemInfo item = Ground().Where(fits).OrderBy(i => Flat(i.transform.position, Player.position)).First();
		WalkUpTo(item.transform.position, 0.3f);
		Enter("2 Interact");
		Assert.Equal(GameManager.GameState.interacting, Game.curState);
		return item;
	}

	protected static ItemInfo Inspect() { return Inspect(i => true); }
}
