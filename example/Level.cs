// The level "Main" as a scene would hold it, built in code; blank named objects stand for its art.
using UnityEngine;

public static class Level {
	// What the scene's buttons point at: the comic page, the on-screen tap and the game-over button.
	public static ComixHandler comix;
	public static PlayerHandler player;
	public static StageHandler stage;

	public static void Build () {
		var camera = Make("Main Camera", 0, 1, -10);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<Animation>().Play("cameraShake");
		camera.AddComponent<AudioSource>().Play();
		camera.AddComponent<BlurEffect>().enabled = false;
		camera.AddComponent<SlowMotion>();
		Make("gameover", parent: camera.transform).AddComponent<AudioSource>();
		Make("scream", parent: camera.transform).AddComponent<AudioSource>();
		Make("Directional light", 0, 10).AddComponent<Animation>().Play("lightning");
		Make("platform_lights").AddComponent<Animator>();
		Make("particle_fight");
		Make("BIKOREKT", -2).AddComponent<Animator>();

		// Nothing moves the player between the heights, so its collider spans both.
		var platform = Make("platform");
		platform.AddComponent<Animation>();
		var body = Box("player", 0, 0.75f, 0, 2, 3, 1);
		body.transform.parent = platform.transform;
		body.AddComponent<Animator>();
		player = body.AddComponent<PlayerHandler>();

		stage = Make("stageHandler").AddComponent<StageHandler>();
		stage.obHeightDetails = new float[] { 0, 1.5f };
		stage.obstaclesLower = new[] { Character("obstacleLower", "jump", null), Character("obstacleLowerCop", "slide", new Texture { name = "cop" }) };
		stage.obstaclesUpper = new[] { Character("obstacleUpper", "duck", null) };
		stage.obstacleChangeHeightDown = Obstacle("obstacleChangePlatformDown", "change");
		Make("rakevel", parent: stage.obstacleChangeHeightDown.transform).AddComponent<Animation>();
		stage.obstacleChangeHeightUp = Obstacle("obstacleChangePlatformUp", "change");
		stage.scoreText = Make("scoreText").AddComponent<UnityEngine.UI.Text>();
		stage.scoreGO = Make("scoreGO").AddComponent<Animation>().gameObject;
		stage.gameoverMessage = Make("gameoverMessage");
		stage.gameoverMessage.SetActive(false);

		comix = Make("comix").AddComponent<ComixHandler>();
		for (int i = 1; i <= 3; i++)
			Make("page" + i, parent: comix.transform).SetActive(false);

		var building = Engine.Prefab(Box("building"));
		building.AddComponent<BGmover>();
		Make("background").AddComponent<BackgroundScript>().building = new[] { building };
		var front = Engine.Prefab(Box("front"));
		front.AddComponent<BGmover>();
		Make("frontCreator").AddComponent<FrontCreator>().fronts = new[] { front };

		// The wall strip: a marker per ObjectHeight, 0.5 apart, each with a prop prefab of every kind.
		var wall = Engine.Prefab(Box("wall", width: 2));
		wall.tag = "Wall";
		wall.AddComponent<ObjectMover>();
		var props = new GameObject[4];
		for (int i = 0; i < 4; i++)
			props[i] = Engine.Prefab(Make("prop" + (WallHandler.ObjectHeight)i));
		props[3].AddComponent<RotationFixer>().setRotation = new Vector3(0, 0, 90);
		for (int i = 0; i < 4; i++) {
			var marker = Make("marker", 0, 0.5f * i, 0, wall.transform).AddComponent<WallHandler>();
			marker.objectHeight = (WallHandler.ObjectHeight)i;
			marker.downObjects = new[] { props[0] };
			marker.middleObjects = new[] { props[1] };
			marker.upObjects = new[] { props[2] };
			marker.wheelObjects = new[] { props[3] };
		}
		Box("wallCreator", 10.2f, -1, 5, 2, 1, 6).AddComponent<WallCreator>().walls = new[] { wall };
		Object.Instantiate(wall, new Vector3(10.2f, -1, 5), Quaternion.identity);

		// What scrolls out goes: obstacles through the remover, the only ones at its depth.
		Box("destroyTrash", 6, 0, 0, 44, 30, 30).AddComponent<DestroyTrash>();
		Box("obstacleRemover", 4, 0.75f, 0, 20, 4, 1).AddComponent<ObstacleRemover>();

		// The timed spawner has a lane of its own, below the player.
		var spawner = Make("obstacleSpawner").AddComponent<ObstacleScript>();
		spawner.spawnLocationLower = Make("spawnLocationLower", 11, -5);
		spawner.Obstacle1 = Engine.Prefab(Box("Obstacle1"));
		spawner.Obstacle1.AddComponent<ObstacleMover>().speed = 2;
	}

	static GameObject Make (string name, float x = 0, float y = 0, float z = 0, Transform parent = null) {
		var g = new GameObject(name);
		if (parent != null)
			g.transform.parent = parent;
		g.transform.position = new Vector3(x, y, z);
		return g;
	}

	static GameObject Box (string name, float x = 0, float y = 0, float z = 0, float width = 1, float height = 1, float depth = 1) {
		var g = Make(name, x, y, z);
		g.AddComponent<Collider>().size = new Vector3(width, height, depth);
		return g;
	}

	static GameObject Obstacle (string name, string avoidAnimation) {
		var g = Engine.Prefab(Box(name));
		g.tag = "Obstacle";
		g.AddComponent<ObstacleHandler>().avoidAnimation = avoidAnimation;
		return g;
	}

	// SetTexture picks one of two skins (mesh and texture) for the body material, or the cop texture.
	static GameObject Character (string name, string avoidAnimation, Texture copTexture) {
		var g = Obstacle(name, avoidAnimation);
		g.AddComponent<SkinnedMeshRenderer>().sharedMaterials = new[] { new Material { name = "KennyHead" }, new Material { name = "KennyBody2" } };
		var skin = g.AddComponent<SetTexture>();
		skin.texture = new[] { new Texture { name = "skin0" }, new Texture { name = "skin1" } };
		skin.mesh = new[] { new Mesh { name = "body0" }, new Mesh { name = "body1" } };
		skin.copTexture = copTexture;
		return g;
	}
}
