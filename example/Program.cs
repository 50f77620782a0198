// Does the engine's part: builds the level "Main" and plays it from typed commands, one a line.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program {
	public static void Main () {
		Engine.levels["Main"] = Level.Build;
		Application.LoadLevel("Main");
		string line;
		while ((line = Console.ReadLine()) != null)
			Console.WriteLine(Run(line.Trim()));
	}

	// A number plays that many seconds at 60 frames a second; a button or key comes with one frame.
	public static string Run (string command) {
		float seconds;
		if (float.TryParse(command, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) {
			for (int i = 0; i < Math.Round(seconds * 60); i++)
				Engine.Frame(1 / 60f);
			return Status();
		}
		if (command == "next") Level.comix.nextPage();
		else if (command == "tap") Level.player.tap();
		else if (command == "restart") Level.stage.restartLevel();
		else Engine.Press(command);
		Engine.Frame(1 / 60f);
		return Status();
	}

	static string Status () {
		var page = Level.comix.transform.Cast<Transform>().FirstOrDefault(p => p.gameObject.activeSelf);
		var obstacles = Engine.All().Select(g => g.GetComponent<ObstacleHandler>()).Where(h => h)
			.Select(h => h.transform.position.x.ToString("0.0", CultureInfo.InvariantCulture) + " " + h.avoidAnimation);
		return string.Format(CultureInfo.InvariantCulture, "time {0:0.00} timeScale {1} GameSpeed {2:0.000} {3} | comic {4} | player {5} | blur {6} | gameover message {7} | obstacles: {8}",
			Time.time, Time.timeScale, StageHandler.GameSpeed, Level.stage.scoreText.text, page ? page.name : "-",
			Level.player.gameObject.activeSelf ? "runs" : "hidden", Camera.main.GetComponent<BlurEffect>().enabled ? "on" : "off",
			Level.stage.gameoverMessage.activeSelf ? "shows" : "hidden", string.Join(", ", obstacles));
	}
}
