/*
 * Plays the game from the outside by feeding text commands (click, frames, swipe, move, hold, key)
 * to Host.Run, then checks scene objects, saved preferences and static game state. Each test
 * starts with a fresh instance: the constructor captures console output, resets the static stage
 * status and starts the host. Dispose restores the console and fails the test if the captured
 * output mentions an exception. Helpers build on each other: OpenStageOne leads into Room, which
 * EnterLevel then runs until play starts, and GameOver spends every shot through Fire.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The game's state is static, as in Unity: one test at a time, each from a reset start.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The jobs of shared/PROJECT.md, played through the host's scenes and commands.</summary>
public class JobTests : IDisposable {
	/// <summary>
	/// Receives everything the game writes to the console during one test. Dispose scans it, and
	/// the tutorial test reads its sound log line.
	/// </summary>
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;

	/// <summary>
	/// The console is redirected before Host.Start so that startup output is captured too. The
	/// status is reset because it is static and would otherwise carry over from the previous test.
	/// </summary>
	public JobTests() {
		Console.SetOut(output);
		Stage.status = Stage.STAGE_MENU;
		Host.Start();
	}

	public void Dispose() {
		Console.SetOut(console);
		// Game errors that are only written to the console, not thrown, still fail the test here.
		Assert.DoesNotContain("Exception", output.ToString());
	}

	/// <summary>
	/// Commands run in the given order, and each string is one host command.
	/// </summary>
	static void Play(params string[] commands) { foreach (string c in commands) Host.Run(c); }
	static GameObject Find(string name) { return GameObject.Find(name); }
	static string Material(string name) { return Find(name).renderer.material.name; }
	static int Sprite(GameObject g) { return g.GetComponent<tk2dSprite>().spriteId; }
	static int Sprite(string name) { return Sprite(Find(name)); }
	static GameObject Child(string parent, string name) { return Find(parent).transform.Find(name).gameObject; }
	static string Level { get { return Application.loadedLevelName; } }
	static LevelManagerScript Manager { get { return LevelManagerScript.Instance; } }

	/// <summary>
	/// Level buttons are found by their clone name, in Engine.Live order, which Room and the index
	/// lookups below rely on.
	/// </summary>
	static List<GameObject> Rooms() { return Engine.Live().FindAll(g => g.name == "Room(Clone)"); }
	/// <summary>Clicks the i-th level button of the level menu.</summary>
	static void Room(int i) {
		// The index is 1-based: Room(1) clicks Rooms()[0], at that button's world x and y. The
		// extra frame lets the level scene load.
		Vector3 at = Rooms()[i - 1].transform.position;
		Play("click " + at.x + " " + at.y, "frames 1");
	}
	/// <summary>From the title into the level menu of stage 1.</summary>
	static void OpenStageOne() { Play("click Play", "frames 1", "click Stage1(Clone)", "frames 1"); }
	/// <summary>From the title into a level of stage 1, until the camera has scrolled to the sling.</summary>
	static void EnterLevel(int room = 1) {
		OpenStageOne();
		Room(room);
		// 200 frames covers the opening camera scroll, which the scroll test traces from x 3.172
		// to -3.172.
		Play("frames 200");
	}
	static void Fire() { Play("click Canon", "frames 60"); }
	static void GameOver() {
		// With Ninzya at (2.2, -2.5) the level clears, as other tests show, so (2.2, 3) keeps the
		// shots from clearing it. Three shots use up all lives, and 300 frames lets the failure
		// screen appear.
		Play("move Ninzya 2.2 3");
		Fire(); Fire(); Fire();
		Play("frames 300");
	}

	[Fact]
	public void Title_plays_tutorial_and_quits() {
		Play("click Play", "frames 1");
		Assert.Equal("Menu1", Level);
		Play("click BackBtn", "frames 1", "click Tutorial", "frames 1");
		Assert.Equal("Tutorial", Level);
		Play("click Next");
		Assert.Equal("page2", Material("TutorialBG"));
		Play("click Back");
		Assert.Equal("page1", Material("TutorialBG"));
		Play("click Back", "frames 1");
		Assert.Equal("Title", Level);
		Play("click Quit", "frames 10");
		Assert.True(Find("Cancel").collider.enabled);
		Play("click Cancel", "frames 10");
		// Once the dialog is closed, Find returns nothing, which converts to false.
		Assert.False(Find("Cancel"));
		Play("click Quit", "frames 10", "click DialogQuit", "frames 10");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void Mute_is_saved_and_applied_in_the_next_scene() {
		Play("click Mute");
		Assert.Equal(AudioController.muteOn, PrefManager.GetMute());
		Assert.True(Find("Main Camera").audio.mute);
		Play("click Play", "frames 1");
		Assert.True(Find("Main Camera").audio.mute);
		Play("click BackBtn", "frames 1");
		// Back on the title, the button's material reflects the mute setting saved earlier.
		Assert.Equal("muteOn", Material("Mute"));
		Play("click Mute");
		Assert.Equal(AudioController.muteOFF, PrefManager.GetMute());
		Assert.False(Find("Main Camera").audio.mute);
	}

	[Fact]
	public void Stage_menu_shows_stages_pages_and_opens_an_act() {
		PrefManager.SetScore(1, 1, 3);
		Play("click Play", "frames 1");
		// The level 1 score of 3, set above, shows on the first stage card.
		Assert.Equal(3, Sprite(Child("Stage1(Clone)", "Score1")));
		Assert.Equal(2, Sprite(Child("Stage2(Clone)", "StageNum1")));
		// During a swipe the cards follow the drag exactly: -100 moves Stage1 to -100. The
		// following frames carry them on to -140, and a swipe back of 130 settles at 0.
		Play("swipe -100");
		Assert.Equal(-100, Find("Stage1(Clone)").transform.position.x);
		Play("frames 2");
		Assert.Equal(-140, Find("Stage1(Clone)").transform.position.x);
		Play("swipe 130", "frames 1");
		Assert.Equal(0, Find("Stage1(Clone)").transform.position.x);
		Play("swipe -1370", "frames 1");
		Assert.Equal(0, Find("Stage3(Clone)").transform.position.x);
		Play("click Stage2(Clone)", "frames 1");
		Assert.Equal("Menu2", Level);
		Assert.Equal(2, Manager.act);
		Assert.Equal(10, Manager.levelsPerAct);
		Play("click BackBtn", "frames 1", "click BackBtn", "frames 1");
		Assert.Equal("Title", Level);
	}

	[Fact]
	public void Level_menu_shows_unlocked_levels_and_loads_one() {
		PrefManager.SetCurrentStageNum(1, 3);
		PrefManager.SetScore(1, 2, 2);
		OpenStageOne();
		GameObject[] rooms = Rooms().ToArray();
		Assert.Equal(3, rooms.Length);
		// The second button shows the number 2 and two of its three stars, from the score of 2
		// saved above.
		Assert.Equal(2, Sprite(rooms[1].transform.Find("Num1").gameObject));
		Assert.True(rooms[1].transform.Find("Star2").gameObject.renderer.enabled);
		Assert.False(rooms[1].transform.Find("Star3").gameObject.renderer.enabled);
		// The stage total counts only level 2's two stars.
		Assert.Equal(2, Sprite(Child("StageScore", "Score1")));
		Play("click BackBtn", "frames 1");
		Assert.Equal("Menu1", Level);
		Play("click Stage1(Clone)", "frames 1");
		Room(2);
		Assert.Equal("Level1-2", Level);
		Assert.True(Find("UI Camera"));
	}

	[Fact]
	public void Level_start_scrolls_to_the_sling_then_plays() {
		OpenStageOne();
		Room(1);
		Transform camera = Find("Main Camera").transform;
		// The camera starts at x 3.172 and waits one frame in WAIT before scrolling to -3.172,
		// where the sling is set.
		Assert.Equal(3.172f, camera.position.x, 3);
		Play("frames 1");
		Assert.Equal(Stage.WAIT, Stage.status);
		Play("frames 200");
		Assert.Equal(-3.172f, camera.position.x, 3);
		Assert.Equal(Stage.SLING_SHOT, Stage.status);
		Assert.True(Stage.setOn);
		Play("swipe -1", "frames 1");
		// A small swipe moves the camera to the right, away from -3.172.
		Assert.True(camera.position.x > -3);
		Play("frames 10", "click Canon", "frames 30");
		float x = Find("ShotRed(Clone)").transform.position.x;
		// In flight, the camera keeps within half a unit of the shot.
		Assert.InRange(camera.position.x, x - 0.5f, x + 0.5f);
	}

	[Fact]
	public void Firing_charges_fires_the_queue_in_order_and_counts_lives() {
		EnterLevel();
		// While Canon is held, GunBase shows charge sprite 3 and nothing is fired. The shot leaves
		// only during the next 40 frames.
		Play("move Ninzya 2.2 3", "hold Canon 60");
		Assert.Equal(3, Sprite("GunBase"));
		Assert.False(Find("ShotRed(Clone)"));
		Play("frames 40");
		Assert.True(Find("ShotRed(Clone)"));
		// The first shot takes Red out of the queue, so lives drop to 2 and the counter and face
		// sprites update. Blue and Green follow, leaving 0 lives.
		Assert.Equal(2, GameController.lives);
		Assert.Equal(2, Sprite("Num1"));
		Assert.Equal(8, Sprite("Face"));
		Assert.False(Find("Red(Clone)"));
		Fire();
		Assert.True(Find("ShotBlue(Clone)"));
		Fire();
		Assert.True(Find("ShotGreen(Clone)"));
		Assert.Equal(0, GameController.lives);
	}

	[Fact]
	public void Shot_faces_its_flight_leaves_jets_and_clears_the_last_trail() {
		EnterLevel();
		Play("move Ninzya 2.2 3");
		Fire();
		Transform shot = Find("ShotRed(Clone)").transform;
		Vector3 v = shot.rigidbody.velocity;
		// The z angle must equal the velocity's angle in degrees, wrapped into [0, 360): a
		// velocity of (1, 1) gives 45.
		Assert.Equal((Math.Atan2(v.y, v.x) * 180 / Math.PI + 360) % 360, shot.localEulerAngles.z, 0);
		Play("frames 200");
		Assert.False(shot);
		// The spent shot is gone, but its jet trail container keeps its children until the next
		// shot has flown.
		Transform firstTrail = Find("JetContainer(Clone)").transform;
		Assert.True(firstTrail.childCount > 0);
		Fire();
		Play("frames 200");
		Assert.Equal(0, firstTrail.childCount);
	}

	[Fact]
	public void Shot_is_removed_while_the_next_is_in_flight() {
		EnterLevel();
		Play("move Ninzya 2.2 3");
		Fire();
		// The second shot leaves 100 frames after the first. Ninety frames later only it remains,
		// and only one Effect is left.
		Play("frames 40", "click Canon", "frames 90");
		Assert.False(Find("ShotRed(Clone)"));
		Assert.True(Find("ShotBlue(Clone)"));
		Assert.Single(Engine.Live().FindAll(g => g.name == "Effect(Clone)"));
	}

	[Fact]
	public void Blue_splits_in_two_and_green_dashes() {
		EnterLevel();
		Play("move Ninzya 2.2 3");
		Fire();
		// Clicking during flight triggers the shot's ability. Blue splits into two copies at scale
		// 0.7, aimed 10 degrees below and above the original's angle.
		Play("frames 160", "click Canon", "frames 30", "click 0 -4");
		float angle = Find("ShotBlue(Clone)").GetComponent<PlayerBase>().GetVelocityToAngle(Find("ShotBlue(Clone)").rigidbody.velocity);
		GameObject[] copies = Engine.Live().FindAll(g => g.name == "ShotBlue(Clone)(Clone)").ToArray();
		Assert.Equal(2, copies.Length);
		Assert.Equal(0.7f, copies[0].transform.localScale.x);
		PlayerBase shot = copies[0].GetComponent<PlayerBase>();
		Assert.Equal(angle - 10, shot.GetVelocityToAngle(copies[0].rigidbody.velocity), 0);
		Assert.Equal(angle + 10, shot.GetVelocityToAngle(copies[1].rigidbody.velocity), 0);
		// The copies carry no BlueNinzya, so they cannot split again.
		Assert.False(copies[0].GetComponent<BlueNinzya>());
		Play("frames 160", "click Canon", "frames 30", "click 0 -4");
		// Green's dash flattens its flight to a vertical speed near 0 and shows sprite 16.
		Assert.Equal(0, Find("ShotGreen(Clone)").rigidbody.velocity.y, 1);
		Assert.Equal(16, Sprite("ShotGreen(Clone)"));
	}

	[Fact]
	public void Blocks_take_damage_free_children_and_the_target_completes_the_stage() {
		EnterLevel();
		Fire();
		// An unmoved Ninzya is hit by the first shot and loses health.
		Assert.True(Find("Ninzya").GetComponent<ObjectBase>().health < 15);
		Play("frames 30");
		Transform shot = Find("ShotRed(Clone)").transform;
		Vector3 v = shot.rigidbody.velocity;
		Play("move Floor " + shot.position.x + " " + shot.position.y, "frames 2");
		// Free fall over two steps of 0.02 s would lower the vertical speed by 2 × 9.81 × 0.02 ≈
		// 0.39. The floor must have kept it more than 0.01 above that.
		Assert.True(Find("ShotRed(Clone)").rigidbody.velocity.y > v.y - 2 * 9.81f * 0.02f + 0.01f);
		Quaternion coin = Find("Coin").transform.localRotation;
		// Moving Block destroys it, frees Box from kinematic control and turns Coin. Box is
		// destroyed 20 frames later.
		Play("move Block 5 -2.5", "frames 1");
		Assert.False(Find("Block"));
		Assert.False(Find("Box").rigidbody.isKinematic);
		Assert.NotEqual(coin.x, Find("Coin").transform.localRotation.x);
		Play("frames 20");
		Assert.False(Find("Box"));
		Play("move Ninzya 2.2 -2.5", "frames 2");
		Assert.Equal("Clear", Level);
	}

	[Fact]
	public void Stage_clear_scores_saves_unlocks_and_goes_on() {
		EnterLevel();
		Fire();
		Fire();
		Assert.Equal("Clear", Level);
		Assert.True(Find("Star3").renderer.enabled);
		// Clearing with two shots earns 3 stars, saves them and unlocks level 2.
		Assert.Equal(3, PrefManager.GetScore(1, 1));
		Assert.Equal(2, PrefManager.GetCurrentStageNum(1));
		Play("click Next", "frames 1");
		Assert.Equal("Level1-2", Level);
	}

	[Fact]
	public void Game_over_stops_time_hides_next_and_restarts_or_returns() {
		EnterLevel();
		GameOver();
		Assert.True(Find("Faild"));
		// Game over freezes time, and Next stays hidden because this level was never cleared.
		Assert.Equal(0, Time.timeScale);
		Assert.False(Find("Next"));
		Play("click Restart", "frames 200");
		Assert.Equal(Stage.SLING_SHOT, Stage.status);
		Fire();
		// Restart refills lives, so one shot leaves 2.
		Assert.Equal(2, GameController.lives);
		GameOver();
		Play("click Menu", "frames 1");
		Assert.Equal("Menu2", Level);
		// Leaving to the menu restores normal time.
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void Pause_freezes_and_continue_resumes() {
		EnterLevel();
		Play("click Pause", "frames 1");
		Assert.Equal(Stage.STAGE_PAUSE, Stage.status);
		Assert.Equal(0, Time.timeScale);
		Assert.True(Find("MenuPause").renderer.enabled);
		Play("click Continue", "frames 1");
		Assert.Equal(Stage.SLING_SHOT, Stage.status);
		Assert.False(Find("Continue"));
		Play("click Pause", "frames 1", "click Restart", "frames 200");
		Assert.Equal(Stage.SLING_SHOT, Stage.status);
		Play("click Pause", "frames 1", "click Menu", "frames 1");
		Assert.Equal("Menu2", Level);
	}

	[Fact]
	public void Back_key_quits_on_the_phone() {
		EnterLevel();
		Play("key Escape");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void Tutorial_music_starts_four_seconds_in() {
		Play("click Tutorial", "frames 1");
		// The tutorial music is checked through its console log line, which states the 4 s start
		// offset.
		Assert.Contains("sound: tutorialBGM from 4s", output.ToString());
		Assert.True(Find("Main Camera").audio.isPlaying);
	}

	[Fact]
	public void Clear_data_forgets_stage_one_only() {
		PrefManager.SetScore(1, 4, 3);
		PrefManager.SetCurrentStageNum(1, 5);
		PrefManager.SetScore(2, 1, 2);
		Play("click ClearData");
		// Only stage 1's scores and progress are reset. Stage 2's score survives.
		Assert.Equal(0, PrefManager.GetScore(1, 4));
		Assert.Equal(1, PrefManager.GetCurrentStageNum(1));
		Assert.Equal(2, PrefManager.GetScore(2, 1));
	}

	[Theory]
	[InlineData(1, 3, 3)]
	[InlineData(2, 2, 2)]
	[InlineData(3, 1, 2)]
	public void Stars_from_shots_against_the_best_keep_the_better_score(int shotsUsed, int stars, int saved) {
		PrefManager.SetScore(1, 1, 2);
		EnterLevel();
		// With a best of one shot, lives are set to show shotsUsed shots spent, and the forced
		// complete status is scored on the next frame.
		Stage._bestClearShotNum = 1;
		GameController.lives = GameController.maxlives - shotsUsed;
		Stage.status = Stage.STAGE_COMPLETE;
		Play("frames 1");
		Assert.Equal(stars, Manager.score);
		// Stars of 3, 2 and 1 give saved scores of 3, 2 and 2: the stored 2 is kept unless beaten.
		Assert.Equal(saved, PrefManager.GetScore(1, 1));
	}

	[Fact]
	public void Progress_never_moves_back_and_stops_at_ten() {
		PrefManager.SetCurrentStageNum(1, 5);
		PrefManager.SetCurrentStageNum(1, 3);
		Assert.Equal(5, PrefManager.GetCurrentStageNum(1));
		// Progress ignores the lower value 3 and caps 12 at 10.
		PrefManager.SetCurrentStageNum(1, 12);
		Assert.Equal(10, PrefManager.GetCurrentStageNum(1));
	}

	[Fact]
	public void Two_digit_numbers_use_both_sprites() {
		PrefManager.SetCurrentStageNum(1, 10);
		for (int i = 1; i <= 4; i++) PrefManager.SetScore(1, i, 3);
		OpenStageOne();
		GameObject room = Rooms()[9];
		Assert.Equal(1, Sprite(room.transform.Find("Num1").gameObject));
		Assert.Equal(0, Sprite(room.transform.Find("Num2").gameObject));
		// Four levels of 3 stars make 12, which is shown as digit sprites 1 and 2. Button 10
		// likewise shows 1 and 0.
		Assert.Equal(1, Sprite(Child("StageScore", "Score10")));
		Assert.Equal(2, Sprite(Child("StageScore", "Score1")));
	}

	[Fact]
	public void Next_after_the_acts_last_level_returns_to_the_level_menu() {
		PrefManager.SetCurrentStageNum(1, 10);
		EnterLevel(10);
		// Clearing level 10, the act's last, sends Next to the level menu.
		Play("move Ninzya 2.2 -2.5", "frames 2", "click Next", "frames 1");
		Assert.Equal("Menu2", Level);
	}

	[Fact]
	public void Next_on_game_over_hides_only_when_the_level_was_never_cleared() {
		PrefManager.SetCurrentStageNum(1, 3);
		PrefManager.SetScore(1, 3, 1);
		EnterLevel();
		Play("move Ninzya 2.2 -2.5", "frames 2", "click Next", "frames 200");
		// Level 2 has no saved score, so Next is hidden. Level 3 has a saved score of 1, so Next
		// appears there.
		GameOver();
		Assert.False(Find("Next"));
		Play("click Menu", "frames 1");
		Room(3);
		Play("frames 200");
		GameOver();
		Assert.True(Find("Next"));
	}
}
