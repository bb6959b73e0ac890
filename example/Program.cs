using System;
using UnityEngine;

// The start: the engine's part only. It loads the first scene and steps the player loop, feeding touches
// as a player would: drag items onto the rebot of their material, then let items fall until the lives run
// out, let the recovery countdown end the round, and come back to the menu's score screen.
public static class Program
{
	public static int Main()
	{
		EngineHost.Reset();
		PlayerPrefs.SetInt("CompletedTutorial", 1);	// a player who has played the tutorial before
		Play.ToGame();
		Lives lives = Camera.main.GetComponent<Lives>();
		int recycledByHand = Play.SortItems(15, 120);
		Play.Until(() => Lives.isGameOver, 120);
		int livesLost = lives.maxnumLives - lives.numOfLives;
		int coinsBefore = PlayerPrefs.GetInt("NumCoins");
		Play.Until(() => GameObject.Find("ConveyorBelt") == null && GameObject.Find("MainMenuPanel") != null, 30);
		Play.Frames(90);

		Console.WriteLine("items sorted by hand: " + recycledByHand);
		Console.WriteLine("items recycled:       " + StatTracking.GetStat("LifetimeRecycled"));
		Console.WriteLine("score:                " + PlayerPrefs.GetInt("LastScoreEarned"));
		Console.WriteLine("high score:           " + PlayerPrefs.GetInt("HighScore"));
		Console.WriteLine("coins awarded:        " + (PlayerPrefs.GetInt("NumCoins") - coinsBefore));
		Console.WriteLine("lives lost:           " + livesLost);
		foreach (Exception e in EngineHost.Exceptions) Console.Error.WriteLine(e.Message);
		return PlayerPrefs.GetInt("LastScoreEarned") > 0 ? 0 : 1;
	}
}

// A player's hands: steps the world and touches the screen where things are.
public static class Play
{
	const float Frame = 1f / 30f;

	// the first scene loads the menu once the cloud is ready
	public static void ToMenu()
	{
		Scenes.Register();
		EngineHost.LoadScene(Scenes.Setup);
		Until(() => GameObject.Find("MainMenuPanel") != null, 10);
		Frames(30);
	}

	// the menu's play button
	public static void ToGame()
	{
		ToMenu();
		PressPlay();
	}

	public static void PressPlay()
	{
		GameObject.Find("MainMenuPanel").GetComponent<UIControls>().LoadMainGameplay();
		Until(() => GameObject.Find("ConveyorBelt") != null, 10);
		Frames(1);
	}

	public static void Frames(int count)
	{
		for (int i = 0; i < count; i++) EngineHost.Step(Frame);
	}

	public static void Until(Func<bool> done, float seconds)
	{
		for (float t = 0; t < seconds && !done(); t += Frame) EngineHost.Step(Frame);
		if (!done()) throw new TimeoutException("the game did not get there in " + seconds + " s");
	}

	public static Vector2 ScreenPoint(Vector3 world)
	{
		return Camera.main.WorldToScreenPoint(world);
	}

	// one finger: down at `from`, along to `to`, up there
	public static void Drag(Vector3 from, Vector3 to, int steps = 6)
	{
		Touch(TouchPhase.Began, from);
		for (int i = 1; i <= steps; i++) Touch(TouchPhase.Moved, Vector3.Lerp(from, to, (float)i / steps));
		Touch(TouchPhase.Ended, to);
	}

	public static void Touch(TouchPhase phase, Vector3 world)
	{
		Input.SetTouches(new Touch(0, phase, ScreenPoint(world)));
		EngineHost.Step(Frame);
	}

	// drags the item nearest the belt's end onto the rebot of its material, `count` times
	public static int SortItems(int count, float seconds)
	{
		int sorted = 0;
		for (float start = Time.realtimeSinceStartup; sorted < count && Time.realtimeSinceStartup - start < seconds && !Lives.isGameOver; )
		{
			ConveyorObject next = null;
			foreach (ConveyorObject item in UnityEngine.Object.FindObjectsOfType<ConveyorObject>())
				if (item.transform.position.y < 1.5f && item.transform.position.z < 8 && (next == null || item.transform.position.z < next.transform.position.z))
					next = item;
			if (next == null)
			{
				EngineHost.Step(Frame);
				continue;
			}
			GameObject rebot = GameObject.Find("Rebot" + next.tag);
			if (rebot == null || !rebot.GetComponent<Rebot>().junkControl.generatedCollider.activeSelf)
			{
				EngineHost.Step(Frame);
				continue;
			}
			Drag(next.transform.position, rebot.transform.position + Vector3.up);
			sorted++;
		}
		return sorted;
	}
}
