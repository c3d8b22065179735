using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in holds one world a process, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A game started afresh, as `dotnet run --project example` starts it, with its own PlayerPrefs file;
// host commands go through Game.Run and what the game prints is kept in Output.
public sealed class TestWorld : IDisposable
{
	public readonly string PrefsPath;
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;

	public TestWorld(bool offline = false, string prefsPath = null)
	{
		PrefsPath = prefsPath ?? Path.Combine(Path.GetTempPath(), "crane-test-" + Guid.NewGuid().ToString("N") + ".txt");
		Console.SetOut(output);
		Billing.Store.AnswerPaidForTests = false;
		Game.Boot(PrefsPath, offline);
	}

	public string Output => output.ToString();

	// Runs host command lines; a tap on a button that is not there fails the test.
	public TestWorld Run(params string[] lines)
	{
		foreach (string line in lines) {
			int before = output.GetStringBuilder().Length;
			Game.Run(line);
			string said = output.ToString().Substring(before);
			Assert.DoesNotContain("no active button", said);
			Assert.DoesNotContain("no pane button", said);
		}
		return this;
	}

	// The title screen, after the first scene's load.
	public TestWorld ToTitle() => Run("frames 120");

	// A machine's idle state (10): title, touch, enter, wait for the board to settle.
	public TestWorld ToMachine(int gameType)
	{
		ToTitle().Run("tap 12356", gameType == 0 ? "tap 94527" : "tap 6589");
		return Until(() => GameManager != null && GameManager.gameState == 10);
	}

	// Runs frames until done (at most 3000, 50 s of game time), which must then hold.
	public TestWorld Until(Func<bool> done)
	{
		for (int i = 0; i < 3000 && !done(); i++) Host.Frame();
		Assert.True(done());
		return this;
	}

	public CS_ValueHolder ValueHolder => GameObject.FindWithTag("ValueHolder").GetComponent<CS_ValueHolder>();
	public CS_GameManager GameManager => GameObject.Find("GameManager")?.GetComponent<CS_GameManager>();
	public CS_PrizeManager PrizeManager => GameObject.FindWithTag("PrizeManager").GetComponent<CS_PrizeManager>();
	public CS_GUI_Menu Menu => GameObject.FindWithTag("Menu").GetComponent<CS_GUI_Menu>();
	public CS_OnScreenCatalog Catalog => GameObject.FindWithTag("OnScreenCatalog").GetComponent<CS_OnScreenCatalog>();

	public void Dispose()
	{
		Billing.Store.AnswerPaidForTests = false;
		Console.SetOut(console);
		if (File.Exists(PrefsPath)) File.Delete(PrefsPath);
	}
}
