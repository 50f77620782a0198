/*
 * Loads the level that example/ builds and plays it through Program.Run and Engine.Frame, checking
 * the comic, score and speed, obstacle spawns and dodges, game over and restart, scenery, walls,
 * skins and slow motion by what the scene shows. xUnit makes a new instance for each test, so the
 * constructor gives every test a fresh load. The level, Time and the engine's lists are static and
 * shared by all tests, which is why the assembly attribute turns off parallel runs. Helpers look
 * only at Engine.All, the active objects in the scene, so prefabs and inactive objects are never
 * counted.
 */
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test loads the level that example/ builds and plays it through Program.Run, as the game runs.
public class GameTests {
	/// <summary>
	/// Passing true marks the comic as seen, so a test starts with the stage running; only the
	/// comic test loads again with false.
	/// </summary>
	public GameTests () { Load(true); }

	static void Load (bool comicShown) {
		// The flag is private and static, so it outlives LoadLevel and has to be set by reflection
		// before every load.
		typeof(ComixHandler).GetField("shown", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, comicShown);
		// Frame only adds to Time.time and scales by Time.timeScale, so a previous test's clock or
		// slow motion would carry over without this reset.
		Time.time = 0;
		Time.timeScale = 1;
		// Tests never run Program.Main, so the builder is registered here as Main does it.
		Engine.levels["Main"] = Level.Build;
		Application.LoadLevel("Main");
	}

	/// <summary>
	/// Uses Run's number path, which rounds to whole frames: 0.6 s gives 36 frames; the invariant
	/// culture keeps the dot that Run parses.
	/// </summary>
	static void Play (float seconds) { Program.Run(seconds.ToString(CultureInfo.InvariantCulture)); }
	static void Frame () { Engine.Frame(1 / 60f); }
	/// <summary>
	/// Skips the seven characters of "Score: ", so "Score: 20" gives 20.
	/// </summary>
	static int Score () { return int.Parse(Level.stage.scoreText.text.Substring(7)); }
	static GameObject[] Named (string name) { return Engine.All().Where(g => g.name == name).ToArray(); }
	static GameObject[] Obstacles () { return Engine.All().Where(g => g.GetComponent<ObstacleHandler>()).ToArray(); }
	/// <summary>
	/// Lists every active page, so a test can see that only one shows at a time.
	/// </summary>
	static int[] Pages () { return Enumerable.Range(0, 3).Where(i => Level.comix.transform.GetChild(i).gameObject.activeSelf).ToArray(); }

	// Moves the player out of the obstacles' way before the first frame, so no obstacle ends the game.
	static void Clear () { Level.player.transform.position = new Vector3(0, 50, 0); }

	// Plays until the next obstacle overlaps the player, taps, and plays until it has passed.
	static GameObject Dodge () {
		GameObject next;
		while ((next = Obstacles().FirstOrDefault(g => g.transform.position.x > -1.5f)) == null) Frame();
		while (next.transform.position.x > 1) Frame();
		// The player's collider is 2 wide and an obstacle's is 1, so they overlap while the gap in
		// x is under (2 + 1) / 2 = 1.5; at x 1 the obstacle already touches and by x -2 it has
		// left.
		Program.Run("tap");
		while (next.transform.position.x > -2) Frame();
		return next;
	}

	// Makes the next obstacle tick come at once; gives what it spawned, or null.
	static GameObject Tick () {
		var before = Obstacles();
		Level.stage.obTimer = 0;
		Frame();
		// Null when the tick spawned nothing; SingleOrDefault throws if one tick spawned two.
		return Obstacles().Except(before).SingleOrDefault();
	}

	[Fact]
	public void ComicShowsEachPageAloneWithTimeStoppedOnlyOnFirstLoad () {
		Load(false);
		Play(1);
		// Frame adds seconds × timeScale, so a clock still at 0 after 60 frames means time was
		// stopped while the comic showed.
		Assert.Equal(0, Time.time);
		for (int page = 0; page < 3; page++) {
			Assert.Equal(new[] { page }, Pages());
			Program.Run("next");
		}
		Assert.Empty(Pages());
		Assert.Equal(1, Time.timeScale);
		// The reload keeps the static flag, so the comic stays away and time runs.
		Program.Run("restart");
		Assert.Empty(Pages());
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void StageSpeedsUpScoresAndSendsObstaclesAtShrinkingGaps () {
		Clear();
		Play(2);
		Assert.Equal(1.02f, StageHandler.GameSpeed, 3);
		Assert.Equal("Score: 20", Level.stage.scoreText.text);
		Assert.Empty(Obstacles());
		Play(0.6f);
		var first = Assert.Single(Obstacles());
		Assert.InRange(first.transform.position.x, 10, 11);
		Assert.Equal(0, first.transform.position.y);
		// The first spawn shrank the 2 s gap by 2%: 2 × 0.98 = 1.96.
		Assert.Equal(2 * 0.98f, Level.stage.obTimePerSpawn, 4);
		Level.stage.obTimePerSpawn = 0.3f;
		Play(2.15f);
		// A destroyed object converts to false, so the first obstacle has been removed after
		// scrolling out.
		Assert.False(first);
		Assert.Single(Obstacles());
		Assert.Equal(0.5f / StageHandler.GameSpeed, Level.stage.obTimePerSpawn, 2);
	}

	[Fact]
	public void PlatformChangeFlipsHeightAndCalmCycleFollowsCalmTimeChanges () {
		Play(0.1f);
		Level.stage.changeHeightRate = 2;
		Level.stage.calmTime = 2;
		var spawned = Enumerable.Range(0, 7).Select(i => Tick()).ToArray();
		// Replace folds obstacleLowerCop into obstacleLower, since either lower prefab may come;
		// null is a tick that spawned nothing.
		Assert.Equal(new[] { "obstacleLower(Clone)", "obstacleChangePlatformUp(Clone)", "obstacleUpper(Clone)", "obstacleChangePlatformDown(Clone)", null, "obstacleChangePlatformUp(Clone)", "obstacleUpper(Clone)" },
			spawned.Select(g => g == null ? null : g.name.Replace("Cop", "")));
		// Heights come from obHeightDetails {0, 1.5}: each change obstacle sits at the height it
		// leaves, and what follows it spawns at the other one.
		Assert.Equal(new[] { 0, 0, 1.5f, 1.5f, 0, 1.5f }, spawned.Where(g => g != null).Select(g => g.transform.position.y));
	}

	[Fact]
	public void TapOnObstacleDodgesWithItsAnimationAndBonus () {
		var avoidAnimation = Dodge().GetComponent<ObstacleHandler>().avoidAnimation;
		var bikorekt = GameObject.Find("BIKOREKT").GetComponent<Animator>();
		Assert.Equal(avoidAnimation, Level.player.GetComponent<Animator>().played);
		Assert.Null(bikorekt.played);
		Assert.Equal("score", Level.stage.scoreGO.animation.playing);
		Play(0.2f);
		Assert.Equal(avoidAnimation, bikorekt.played);
	}

	[Fact]
	public void BonusIsMultipliedByOnePlusGameSpeedSquared () {
		Play(0.1f);
		StageHandler.GameSpeed = 2;
		var score = Score();
		// With GameSpeed 2 a bonus of 3 becomes 3 × (1 + 2 × 2) = 15.
		Level.stage.AddScore(3, true);
		Assert.Equal(score + 15, Score());
	}

	[Fact]
	public void DodgedPlatformChangeMovesThePlatformAndTheDownOneDropsItsRakevel () {
		Level.stage.changeHeightRate = 1;
		var platform = Level.player.transform.parent.animation;
		Dodge();
		Assert.Equal("changePlatform_goUp", platform.playing);
		var down = Dodge();
		Assert.Equal("changePlatform_goDown", platform.playing);
		// Looked up on the obstacle itself, since Level put rakevel under the prefab and Copy
		// copies children.
		Assert.Equal("rakevelFall", down.transform.Find("rakevel").animation.playing);
	}

	[Fact]
	public void MissedObstacleEndsTheGame () {
		var camera = Camera.main;
		Play(4.2f);
		Assert.Equal(0, StageHandler.GameSpeed);
		Assert.Equal(new[] { false, true, true }, new[] { camera.audio, camera.transform.Find("gameover").audio, camera.transform.Find("scream").audio }.Select(a => a.isPlaying));
		Assert.Equal("death", Level.player.GetComponent<Animator>().played);
		// ?? reads the light's animation only when the camera's is null, so one check proves both
		// stopped.
		Assert.Null(camera.animation.playing ?? GameObject.Find("Directional light").animation.playing);
		Assert.Equal(0, GameObject.Find("platform_lights").GetComponent<Animator>().speed);
		var x = Obstacles()[0].transform.position.x;
		Play(0.3f);
		// With GameSpeed at 0, obstacles no longer move.
		Assert.Equal(x, Obstacles()[0].transform.position.x);
		Assert.False(Level.player.gameObject.activeSelf);
		// Find searches only active objects still in the scene.
		Assert.Null(GameObject.Find("BIKOREKT"));
		Assert.Equal(Level.player.transform.position, GameObject.Find("particle_fight").transform.position);
		Assert.False(camera.GetComponent<BlurEffect>().enabled);
		Play(1.5f);
		Assert.True(camera.GetComponent<BlurEffect>().enabled);
		Assert.True(Level.stage.gameoverMessage.activeSelf);
	}

	[Fact]
	public void StrayTapEndsTheGameAndRestartBuildsTheLevelAgain () {
		Play(1);
		Program.Run("tap");
		Assert.Equal(0, StageHandler.GameSpeed);
		Play(2);
		var old = Level.player;
		Program.Run("restart");
		// LoadLevel removed the old objects, so the old component converts to false.
		Assert.False(old);
		Assert.Equal("Score: 0", Level.stage.scoreText.text);
		Assert.Equal(1, StageHandler.GameSpeed, 3);
		Assert.True(Level.player.gameObject.activeSelf);
		Assert.Empty(Pages());
	}

	[Fact]
	public void SceneryComesScrollsGoesAndStaysWhenTheGameStops () {
		Clear();
		GameObject.Find("frontCreator").GetComponent<FrontCreator>().creationChance = 1;
		Play(3.1f);
		var building = Assert.Single(Named("building(Clone)"));
		Assert.InRange(building.transform.position.x, 26, 27);
		Assert.InRange(building.transform.position.z, 10, 10.2f);
		var front = Named("front(Clone)").Last();
		Assert.InRange(front.GetComponent<BGmover>().speed, 20, 40);
		Play(2);
		Assert.False(front);
		StageHandler.GameSpeed = 0;
		Play(0.1f);
		var x = building.transform.position.x;
		Play(1);
		Assert.Equal(x, building.transform.position.x);
		Assert.Null(building.GetComponent<BGmover>());
	}

	[Fact]
	public void WallsFollowEachOtherWithPropsOfTheirMarkersHeight () {
		Play(2);
		// Keeps walls that have scrolled left of the creator at x 10.2.
		var walls = Named("wall(Clone)").Where(w => w.transform.position.x < 9.5f).ToArray();
		Assert.True(walls.Length >= 7);
		foreach (var wall in walls) {
			Assert.Equal(-1, wall.transform.position.y);
			foreach (Transform prop in wall.transform) {
				// [4..^7] cuts "prop" and "(Clone)", so "propWheel(Clone)" gives "Wheel".
				var kind = System.Enum.Parse<WallHandler.ObjectHeight>(prop.name[4..^7]);
				Assert.Equal(0.5f * (int)kind, prop.position.y - wall.transform.position.y, 3);
			}
		}
		var wheels = Named("propWheel(Clone)");
		Assert.NotEmpty(wheels);
		Assert.All(wheels, w => {
			Assert.Equal("wall(Clone)", w.transform.parent.name);
			Assert.Equal(new Vector3(0, 0, 90), w.transform.localEulerAngles);
			Assert.Null(w.GetComponent<RotationFixer>());
		});
		var x = walls[0].transform.position.x;
		Play(0.5f);
		// A drift of 4 × GameSpeed in 0.5 s is 8 units a second at speed 1.
		Assert.Equal(x - 4 * StageHandler.GameSpeed, walls[0].transform.position.x, 1);
	}

	[Fact]
	public void CharactersGetOneRandomSkinOrTheCopTexture () {
		foreach (var prefab in Level.stage.obstaclesLower)
			for (int i = 0; i < 8; i++) {
				var character = (GameObject)UnityEngine.Object.Instantiate(prefab, new Vector3(11, 0, 0), Quaternion.identity);
				Frame();
				var skin = character.GetComponent<SetTexture>();
				var texture = skin.renderer.materials[1].mainTexture;
				Assert.Null(skin.renderer.materials[0].mainTexture);
				// sharedMesh names end in a digit, "body0" or "body1", so [4] picks the skin
				// texture of the same index.
				Assert.Equal(skin.copTexture ? "cop" : "skin" + skin.GetComponent<SkinnedMeshRenderer>().sharedMesh.name[4], texture.name);
			}
	}

	[Fact]
	public void Fire1TogglesSlowMotion () {
		Program.Run("Fire1");
		Assert.Equal(0.7f, Time.timeScale);
		// The physics step shrinks with the time scale: 0.02 × 0.7 = 0.014.
		Assert.Equal(0.014f, Time.fixedDeltaTime, 5);
		Program.Run("Fire1");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(0.02f, Time.fixedDeltaTime, 5);
	}

	[Fact]
	public void SpawnerSendsOneObstacleEverySpawnRate () {
		// 780 frames; each obstacle ends at 11 - 2 × (13 - spawn time): -13, -2 and 9.
		Play(13);
		// At x 11 at about 1, 6.5 and 12 s, moving left at speed 2.
		Assert.Equal(new[] { -13.0, -2, 9 }, Named("Obstacle1(Clone)").Select(o => System.Math.Round(o.transform.position.x)));
	}
}
