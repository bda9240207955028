// The scenes that the game's Unity scene files would hold, built in code: each builder creates the
// objects and components of one scene and sets every field that the scripts read.
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds each scene in code. Scene builders place objects with Obj, whose optional arguments run
/// x, z, then y, so a height is passed last.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Height on the y axis at which venues, characters and zombie spawn points stand.
	/// </summary>
	public const float Ground = 5.2f;
	/// <summary>
	/// Sixteen names in three groups: seven zombie goals, five time goals, four friend goals. The
	/// Take and Skip counts in Menu and Round slice by these group sizes, so adding a name means
	/// changing those counts too.
	/// </summary>
	static readonly string[] AchievementNames = {
		"Kill 50 zombies", "Kill 100 zombies", "Kill 200 zombies", "Kill 400 zombies", "Kill 800 zombies", "Kill 1600 zombies", "Kill 3200 zombies",
		"Party 5 minutes", "Party 10 minutes", "Party 20 minutes", "Party 40 minutes", "Party 80 minutes",
		"Gather 50 friends", "Gather 100 friends", "Gather 200 friends", "Gather 400 friends"
	};

	/// <summary>
	/// Maps level indexes to builders. Host.Start calls this before Application.LoadLevel(0), so
	/// index 0, the menu, is the first scene built.
	/// </summary>
	public static void Register ()
	{
		Engine.builders [0] = Menu;
		Engine.builders [1] = Round;
		Engine.builders [2] = Loading;
	}

	/// <summary>
	/// With no parent the object is a root. Because y is the last argument, Obj("Zombie Spawn
	/// North", scene, 0, 30, Ground) puts the object at local (0, Ground, 30).
	/// </summary>
	static GameObject Obj (string name, GameObject parent = null, float x = 0, float z = 0, float y = 0)
	{
		var go = new GameObject (name);
		go.transform.parent = parent?.transform;
		// Set after the parent, so the position is relative to that parent.
		go.transform.localPosition = new Vector3 (x, y, z);
		return go;
	}

	static UILabel Label (string name, GameObject parent, string text)
	{
		var label = Obj (name, parent).AddComponent<UILabel> ();
		label.text = text;
		return label;
	}

	/// <summary>A window hidden at alpha 0 that its TweenAlpha shows.</summary>
	static TweenAlpha Window (string name, GameObject parent, string text = null)
	{
		// The UIWidget starts at alpha 0, and the TweenAlpha goes from 0 to 1 when played forward.
		// Host.Print skips any object whose tween has not played forward, along with its children.
		// So the window and its text stay out of the screen dump until PlayForward.
		var go = Obj (name, parent);
		go.AddComponent<UIWidget> ().alpha = 0;
		if (text != null)
			Label ("Text", go, text);
		// Added after the UIWidget, which TweenAlpha's value reads and writes through
		// GetComponent.
		return go.AddComponent<TweenAlpha> ();
	}

	static AudioClip Clip (string name, float length = 1)
	{
		return new AudioClip { name = name, length = length };
	}

	static void Menu ()
	{
		var menu = Obj ("Menu");
		menu.AddComponent<Online> ();
		var mainMenu = menu.AddComponent<MainMenu> ();
		var achievements = menu.AddComponent<Achievements> ();
		var rankings = menu.AddComponent<Rankings> ();
		var ui = Obj ("UI Root");
		mainMenu._facebookWindow = Window ("Facebook Window", ui, "ALLOW POSTING YOUR RECORDS ON FACEBOOK?");
		mainMenu._internetWindow = Window ("No Internet Window", ui, "NO INTERNET CONNECTION");
		mainMenu._userInputWindow = Window ("Name Window", ui, "ENTER YOUR NAME");
		// The only UIInput in the menu scene, so the host's "type" command, which finds it with
		// FindObjectOfType, writes the name here.
		mainMenu._userInput = Obj ("Name Input", mainMenu._userInputWindow.gameObject).AddComponent<UIInput> ();
		mainMenu._errorWindow = Window ("Error Window", ui);
		mainMenu._errorLabel = Label ("Error", mainMenu._errorWindow.gameObject, "");

		var grid = Obj ("Achievements Grid", ui);
		achievements._achievementsGridMenu = grid.AddComponent<UIGrid> ();
		// Each row is named after its achievement. UIGrid.Reposition orders active children by
		// name with ordinal comparison, not by list order. For example, "Gather 100 friends" lands
		// above "Kill 50 zombies".
		var rows = AchievementNames.Select (n => {
			var row = Obj (n, grid);
			Label ("Percentage", row, "0%");
			Label ("Progress", row, "");
			Obj ("Bar", row).AddComponent<UIProgressBar> ();
			// Each row has its own hidden window, shown only when its tween plays forward.
			Window ("Unlocked", row, "UNLOCKED");
			return row;
		}).ToArray ();
		// Rows 0 to 6 are zombie goals, 7 to 11 are time goals, and 12 to 15 are friend goals.
		achievements._zombieAchievementsMenu = rows.Take (7).ToArray ();
		achievements._timeAchievementsMenu = rows.Skip (7).Take (5).ToArray ();
		achievements._friendsAchievementsMenu = rows.Skip (12).ToArray ();

		rankings._rankingsGrid = Obj ("Rankings Grid", ui).AddComponent<UIGrid> ();
		rankings._rankingsScrollbar = Obj ("Rankings Scroll Bar", ui).AddComponent<UIScrollBar> ();
		// Built as a root object with no parent and handed to Engine.Prefab. The rankings script
		// receives the result as the row template.
		var rankingRow = Obj ("Ranking Row");
		Label ("Name", rankingRow, "");
		Label ("Points", rankingRow, "");
		rankings._rankingPrefab = Engine.Prefab (rankingRow);
	}

	static void Loading ()
	{
		var advertisement = Obj ("Advertisement").AddComponent<Advertisement> ();
		advertisement._loadingLabel = Label ("Loading", Obj ("UI Root"), "LOADING...").gameObject;
	}

	static void Round ()
	{
		// Placed at height 20 because y is the last argument. The MainCamera tag is what
		// Camera.main filters on, and Host.Screen prints this camera's position.
		var camera = Obj ("Main Camera", null, 0, 0, 20);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera> ();
		// An untagged camera, so Camera.main never returns it.
		UICamera.currentCamera = Obj ("UI Camera").AddComponent<Camera> ();

		var game = Obj ("Game");
		var controller = game.AddComponent<GameController> ();
		game.AddComponent<Online> ();
		var tutorial = game.AddComponent<Tutorial> ();
		game.AddComponent<AndroidPlayer> ();
		game.AddComponent<FacebookInteraction> ();
		var achievements = game.AddComponent<Achievements> ();
		var hud = game.AddComponent<HUDController> ();

		var scene = Obj ("_scene");
		controller._scene = scene.transform;
		Venue (scene, "Disco", 20);
		Venue (scene, "Pub", -20);
		// Six party men. For i from 0 to 5, x runs -5, -3, -1, 1, 3, 5, and z alternates 6 and -6.
		// So i=0 gives (-5, 6) and i=1 gives (-3, -6).
		for (var i = 0; i < 6; i++)
			PartyMan (scene, i * 2 - 5, i % 2 == 0 ? 6 : -6);
		Player (scene);
		// Templates are built with a null parent, so they are not placed under _scene with the
		// live characters.
		controller._partyMenPrefabs = new[] { Engine.Prefab (PartyMan (null, 0, 0)) };
		controller._playerPrefab = Engine.Prefab (Player (null));
		controller._zombiePrefabs = new[] { Engine.Prefab (Zombie ()) };
		controller._zombieSpawnPoints = new[] { Obj ("Zombie Spawn North", scene, 0, 30, Ground).transform, Obj ("Zombie Spawn South", scene, 0, -30, Ground).transform };

		var ui = Obj ("UI Root");
		hud._friendsCount = Label ("Dead Friends", ui, "0");
		hud._zombiesCount = Label ("Zombies Killed", ui, "0");
		hud._savedFriendsCount = Label ("Saved Friends", ui, "0");

		// Score Lines and Rank Window are windows inside this window. Host.Print drops a whole
		// subtree whose tween has not played forward, so those two show only once both they and
		// this window have played forward.
		controller._gameOverTween = Window ("Game Over Window", ui, "GAME OVER");
		var gameOver = controller._gameOverTween.gameObject;
		controller._zombiesKilledTween = Window ("Score Lines", gameOver);
		var lines = controller._zombiesKilledTween.gameObject;
		controller._zombiesKilledPoints = Label ("Zombies Killed", lines, "");
		controller._zombiesKilledTotalPoints = Label ("Zombies Killed Points", lines, "");
		controller._friendsSavedPoints = Label ("Friends Saved", lines, "");
		controller._friendsSavedTotalPoints = Label ("Friends Saved Points", lines, "");
		controller._friendsKilledPoints = Label ("Friends Killed", lines, "");
		controller._friendsKilledTotalPoints = Label ("Friends Killed Points", lines, "");
		controller._totalPoints = Label ("Total Points", lines, "");
		controller._rankTween = Window ("Rank Window", gameOver, "YOUR RANK");
		controller._rankPosition = Label ("Rank", controller._rankTween.gameObject, "-1");
		controller._backToMenuSprite = Obj ("Back To Menu", gameOver).AddComponent<UIButton> ();
		controller._backToMenuSprite.defaultColor = new Color (1, 1, 1, 0.5f);
		var done = Obj ("Achievements Done", gameOver);
		done.AddComponent<UIGrid> ();
		// Each label starts inactive. Host.Print skips inactive objects, and UIGrid.Reposition
		// lays out only active children, so only the rows that get activated appear and take grid
		// places.
		controller._gameOverAchievements = AchievementNames.Select (n => {
			var row = Label (n, done, n).gameObject;
			row.SetActive (false);
			return row;
		}).ToArray ();
		controller._internetNotReachableTween = Window ("No Internet Window", ui, "NO INTERNET CONNECTION. RETRY?");
		controller._pauseTween = Window ("Pause Window", ui, "PAUSED");
		// Index 0 is the round music, started here, and index 1 the game-over music. The stub
		// AudioSource's time runs on real time while playing.
		controller._musicSource = new[] { Obj ("Music", game).AddComponent<AudioSource> (), Obj ("Game Over Music", game).AddComponent<AudioSource> () };
		controller._musicSource [0].Play ();

		// Each hint is built at local y -1000 with that spot as its tween's from value. Forward
		// ends at the tween's to value, which stays the zero vector.
		tutorial._step1Tween = Hint (ui, "Hint 1", "ZOMBIES ARE COMING! TAP HIT TO SWING YOUR BAT.");
		tutorial._step2Tween = Hint (ui, "Hint 2", "TEN FRIENDS AT ONCE: FIVE OF THEM ARE YOUR FRIENDS FOREVER.");
		tutorial._step3Tween = Hint (ui, "Hint 3", "A FRIEND GAVE HIS LIFE AND IS THE NEW YOU.");

		// Uses the same seven, five and four split as the menu rows.
		var popups = AchievementNames.Select (n => Window ("Achievement " + n, ui, "ACHIEVEMENT UNLOCKED: " + n)).ToArray ();
		achievements._zombieAchievements = popups.Take (7).ToArray ();
		achievements._timeAchievements = popups.Skip (7).Take (5).ToArray ();
		achievements._friendsAchievements = popups.Skip (12).ToArray ();
		var fireworks = Obj ("Fireworks", ui);
		achievements._fireworks = fireworks.AddComponent<ParticleSystem> ();
		fireworks.AddComponent<ParticleAnim> ();
		achievements._fireworksAudio = fireworks.AddComponent<AudioSource> ();
		achievements._clapClips = new[] { Clip ("Clap Low", 3), Clip ("Clap Medium", 3), Clip ("Clap High", 3), Clip ("Clap Very High", 3) };

		// The host's stick and release commands find this AndroidControl with FindObjectOfType and
		// move its localPosition.
		Obj ("Thumb", Obj ("Joystick", ui)).AddComponent<AndroidControl> ();
	}

	/// <summary>
	/// A venue has a trigger collider of radius 2 and no Rigidbody. Physics.Step skips pairs whose
	/// attached rigidbodies are equal, so the two venues never touch each other. A character with a
	/// Rigidbody gets OnTriggerEnter once the two centres are closer than 2 plus the character's
	/// radius.
	/// </summary>
	static void Venue (GameObject scene, string keyname, float x)
	{
		var venue = Obj (keyname, scene, x, 0, Ground);
		venue.tag = "Local";
		var local = venue.AddComponent<Local> ();
		venue.AddComponent<Collider> ().isTrigger = true;
		venue.GetComponent<Collider> ().radius = 2;
		venue.AddComponent<Renderer> ();
		venue.AddComponent<AudioSource> ();
		local._keyname = keyname;
		local._secondsToStayIn = 8;
		local._peopleToAddWhenDone = 4;
		local._dancingLocal = Obj ("Dancing", venue);
		local._dancingLocal.AddComponent<Animation> ();
		local._dancingLocal.SetActive (false);
		// Four spawn points at x and z offsets of ±3 around the venue, all at local height 0.
		local._spawnPoints = new[] { -3, 3 }.SelectMany (dx => new[] { -3, 3 }.Select (dz => Obj ("Spawn Point", venue, dx, dz).transform)).ToArray ();
	}

	/// <summary>
	/// Tags each character with its name, so the tags are "Party Man", "Player" and "Zombie".
	/// FreezeAll makes Physics.Step ignore velocity; such characters move only by NavMeshAgent or
	/// direct position changes.
	/// </summary>
	static GameObject Character (string name, GameObject parent, float x, float z, float radius)
	{
		var go = Obj (name, parent, x, z, Ground);
		go.tag = name;
		go.AddComponent<Animator> ();
		go.AddComponent<AudioSource> ();
		go.AddComponent<Collider> ().radius = radius;
		go.AddComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezeAll;
		Obj ("Body", go).AddComponent<SkinnedMeshRenderer> ();
		return go;
	}

	static GameObject PartyMan (GameObject parent, float x, float z)
	{
		var go = Character ("Party Man", parent, x, z, 0.5f);
		go.AddComponent<PartyMan> ()._deathClips = new[] { Clip ("Scream") };
		go.AddComponent<NavMeshAgent> ().speed = 3.5f;
		// Sends Transformation_Ended 1 scaled second after Status becomes Transforming. If Status
		// changes again before then, the stub Animator drops it.
		go.GetComponent<Animator> ().AddEvent ((int)PartyManStatusType.Transforming, 1, "Transformation_Ended");
		Obj ("Particles", go).AddComponent<ParticleSystem> ();
		return go;
	}

	static GameObject Player (GameObject parent)
	{
		var go = Character ("Player", parent, 0, 0, 1);
		go.AddComponent<Player> ()._deathClip = Clip ("Player Death");
		// Only y and rotation are frozen, so a velocity, for example from AddExplosionForce, still
		// moves the player in x and z.
		go.GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY;
		var animator = go.GetComponent<Animator> ();
		// The bat swing starts 0.1 s into Attacking and stops at 1 s.
		animator.AddEvent ((int)PlayerStatusType.Attacking, 0.1f, "PlayBatSwing");
		animator.AddEvent ((int)PlayerStatusType.Attacking, 1, "StopBatSwing");
		return go;
	}

	static GameObject Zombie ()
	{
		var go = Character ("Zombie", null, 0, 0, 0.5f);
		go.AddComponent<Zombie> ()._deathClips = new[] { Clip ("Zombie Death") };
		go.AddComponent<NavMeshAgent> ();
		// The weapon shares the zombie's Rigidbody through GetComponentInParent. Its collision
		// with the zombie's own collider is therefore skipped, and Physics.Send delivers its
		// contacts both to the weapon and to the zombie object.
		var weapon = Obj ("Zombie Weapon", go);
		weapon.tag = "Zombie Weapon";
		weapon.AddComponent<Collider> ().radius = 0.3f;
		Obj ("Blood", go).AddComponent<ParticleSystem> ();
		return go;
	}

	static TweenPosition Hint (GameObject ui, string name, string text)
	{
		var go = Obj (name, ui, 0, 0, -1000);
		Label ("Text", go, text);
		var tween = go.AddComponent<TweenPosition> ();
		tween.from = go.transform.localPosition;
		return tween;
	}
}
