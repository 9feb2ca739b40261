/*
 * Drives the goat game through text commands and checks the status line each command returns. Each
 * test loads a level, sends commands through Do, and reads single values out of the returned line
 * with Field. Those values are compared as formatted strings, such as "10.00,0.00,16.00". A few
 * tests also inspect the live controller or scene objects directly. Time moves forward through
 * "wait" commands, so each timing assertion depends on the sum of the waits before it.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The stand-in engine is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test loads its level through the start (examples/GoatScene) and drives the goat by its commands.
public class GoatTests {
	
	static string Do(string command) {
		return GoatScene.Do(command);
	}
	
	static string Field(string line, string key) {
		// Takes the text after key=, which is either a double-quoted run that may hold spaces or a
		// run up to the next whitespace, and strips the quotes. A missing key and a key with an
		// empty value both yield "", so the tests that expect "" pass in either case.
		return Regex.Match(line, key + "=(\"[^\"]*\"|\\S*)").Groups[1].Value.Trim('"');
	}
	
	static GoatController Goat {
		get { return GoatController.SharedController(); }
	}
	
	[Fact]
	public void WalkAndRunMoveForwardAtOneAndAHalfTheSpeedAndTurn() {
		GoatScene.Load("GamePlayScene3");
		string line = Do("walk 0 4");
		Assert.Equal("kGoatStateWalking", Field(line, "state"));
		Assert.Equal("walk", Field(line, "anim"));
		Assert.Equal("goatMoveSound", Field(line, "sounds"));
		Assert.Equal("10.00,0.00,16.00", Field(Do("wait 1"), "pos"));
		
		line = Do("run 90 0");
		Assert.Equal("kGoatStateRunning", Field(line, "state"));
		Assert.Equal("run", Field(line, "anim"));
		Do("wait 1");
		Do("run 0 10");
		// Across these steps x goes from 10 to 25, while y and z stay at 0 and 16.
		Assert.Equal("25.00,0.00,16.00", Field(Do("wait 1"), "pos"));
	}
	
	[Fact]
	public void BecomeIdlePlaysIdleAndStopsTheMoveSound() {
		GoatScene.Load("GamePlayScene3");
		Do("run 0 10");
		string line = Do("idle");
		Assert.Equal("kGoatStateIdle", Field(line, "state"));
		Assert.Equal("idle", Field(line, "anim"));
		Assert.False(SoundManager.SharedController().GetComponent<AudioSource>().isPlaying);
	}
	
	[Fact]
	public void JumpGoesUpThenDownUntilItTouchesTheTerrain() {
		GoatScene.Load("GamePlayScene1");
		Assert.Equal("kGoatStateJumpingUp", Field(Do("jump"), "state"));
		// Six tenths of a second after the jump the goat is already falling but still in the jump
		// clip. Only touching Terrain ends the fall.
		string line = Do("wait 0.6");
		Assert.Equal("kGoatStateJumpingDown", Field(line, "state"));
		Assert.Equal("jump", Field(line, "anim"));
		Assert.Equal("kGoatStateIdle", Field(Do("touch Terrain"), "state"));
	}
	
	[Fact]
	public void AttackPlaysItsClipThenGoesBackToRunning() {
		GoatScene.Load("GamePlayScene3");
		Do("run 0 0");
		Assert.Equal("attack", Field(Do("attack"), "anim"));
		// 1.1 seconds after the attack, the run clip is back.
		Assert.Equal("run", Field(Do("wait 1.1"), "anim"));
	}
	
	[Fact]
	public void HitScoresSoundsAndShowsItsEffectForAWhile() {
		GoatScene.Load("GamePlayScene1");
		string line = Do("hit Crate");
		Assert.Equal("1", Field(line, "score"));
		Assert.Equal("Crate", Field(line, "last"));
		Assert.Equal("woodSound", Field(line, "sounds"));
		Assert.Equal("Effect6", Field(line, "effects"));
		// 1.6 seconds after the hit, the effects field is empty again.
		Assert.Equal("", Field(Do("wait 1.6"), "effects"));
	}
	
	[Fact]
	public void GasTankBlowsNearbyPropsAndPeopleAway() {
		GoatScene.Load("GamePlayScene1");
		string line = Do("touch Gas_Tank");
		Assert.Equal("explosionSound", Field(line, "sounds"));
		Assert.Equal("ExplosionEffect", Field(line, "effects"));
		// At 0.9 seconds nothing has been pushed yet. The push has happened by 1.1 seconds, which
		// is 0.9 plus 0.2.
		Assert.Equal("", Field(Do("wait 0.9"), "pushed"));
		
		// Captured before the push so the barrel's distance from the goat can be compared
		// afterwards.
		Vector3 barrel = GoatScene.Find("Barrel").transform.position;
		Assert.Equal("Barrel,Bench,Man", Field(Do("wait 0.2"), "pushed"));
		Vector3 goat = Goat.transform.position;
		// The barrel must end farther from the goat than it started.
		Assert.True((GoatScene.Find("Barrel").transform.position - goat).magnitude > (barrel - goat).magnitude);
	}
	
	[Fact]
	public void ExplodeFliesThenDiesOnTheTerrain() {
		GoatScene.Load("GamePlayScene3");
		string line = Do("explode");
		Assert.Equal("kGoatStateExploding", Field(line, "state"));
		Assert.Equal("explode", Field(line, "anim"));
		Assert.Equal("kGoatStateExplodingDown", Field(Do("wait 1.6"), "state"));
		Assert.Equal("kGoatStateDeath", Field(Do("touch Terrain"), "state"));
	}
	
	[Fact]
	public void RagdollDiesAndTheCameraFollowsItsBack() {
		GoatScene.Load("GamePlayScene1");
		Assert.Equal("kGoatStateDying", Field(Do("ragdoll"), "state"));
		Assert.False(Goat.model.activeSelf);
		Assert.True(Goat.ragdoll.activeSelf);
		Assert.Equal("kGoatStateDeath", Field(Do("wait 0.1"), "state"));
		
		Do("run 40 10");
		// After one second the camera reads 10,5,-15, while the ragdoll's back sits at z -5 to two
		// decimal places, so the two are 10 apart on z.
		Assert.Equal("10.00,5.00,-15.00", Field(Do("wait 1"), "camera"));
		Assert.Equal(-5, Goat.ragdollBack.transform.position.z, 2);
	}
	
	[Theory]
	[InlineData("GamePlayScene1", "67.70", "-90.00")]
	[InlineData("GamePlayScene3", "496.00", "1.39")]
	public void LevelBoundsBringTheGoatBackInside(string level, string x, string z) {
		GoatScene.Load(level);
		// A point outside both levels. After 0.1 seconds, x and z are pulled back to the per-level
		// values given in the data rows.
		Do("goto 600 0 -100");
		string[] position = Field(Do("wait 0.1"), "pos").Split(',');
		Assert.Equal(x, position[0]);
		Assert.Equal(z, position[2]);
	}
	
	[Fact]
	public void PalletCarriesTheGoatUpToFiveAndAHalf() {
		GoatScene.Load("GamePlayScene1");
		Do("goto 30 0.6 40");
		string line = Do("wait 6");
		Assert.Equal("30.00,5.50,40.00", Field(line, "pos"));
		Assert.Equal("5.00", Field(line, "pallet"));
		// Once the goat is on top, a further second changes nothing anywhere in the line.
		Assert.Equal(line, Do("wait 1"));
	}
	
	[Fact]
	public void WaterSwimsAndSandRuns() {
		GoatScene.Load("GamePlayScene1");
		Assert.Equal("swim", Field(Do("run 0 0"), "anim"));
		string line = Do("stay Sand");
		Assert.Equal("run", Field(line, "anim"));
		// In this level sand sets the center to 1.80 and water sets it to 2.30. The GamePlayScene3
		// test below shows that level keeping 2.00.
		Assert.Equal("1.80", Field(line, "center"));
		line = Do("stay Water");
		Assert.Equal("swim", Field(line, "anim"));
		Assert.Equal("2.30", Field(line, "center"));
	}
	
	[Fact]
	public void SmileShowsForOneAndAHalfSecondsFromTheLastSmile() {
		GoatScene.Load("GamePlayScene1");
		Assert.Equal("SmileEffect", Field(Do("smile"), "effects"));
		Do("wait 1");
		// The second smile at t=1 restarts the window. The effect still shows at t=2 and is gone
		// at t=2.6, which is past 1 plus 1.5.
		Do("smile");
		Assert.Equal("SmileEffect", Field(Do("wait 1"), "effects"));
		Assert.Equal("", Field(Do("wait 0.6"), "effects"));
	}
	
	[Theory]
	[InlineData("cops", "110", "FrownEffect")]
	[InlineData("Heart", "130", "LightEffect")]
	public void PoliceCostTimeAndHeartsGiveIt(string name, string time, string effect) {
		GoatScene.Load("GamePlayScene1");
		string line = Do("hit " + name);
		Assert.Equal(time, Field(line, "time"));
		Assert.Equal(effect, Field(line, "effects"));
	}
	
	[Theory]
	[InlineData("GamePlayScene1", "2")]
	[InlineData("GamePlayScene3", "4")]
	[InlineData("GamePlayScene4", "1")]
	public void TheFifthGoldCoinOpensTheNextLevel(string level, string unlocked) {
		// Clears saved prefs so an unlock left by an earlier case cannot make the first four hits
		// read above 1.
		PlayerPrefs.DeleteAll();
		GoatScene.Load(level);
		for(int coin = 1; coin < 5; coin++) {
			// Coins one to four leave unlocked at 1. Only the fifth hit changes it, to a value
			// that depends on the level.
			Assert.Equal("1", Field(Do("hit GoldCoin"), "unlocked"));
		}
		string line = Do("hit GoldCoin");
		Assert.Equal("5 of 5 Gold Coins Found", Field(line, "last"));
		Assert.Equal(unlocked, Field(line, "unlocked"));
	}
	
	[Theory]
	[InlineData("Man", "BloodEffect(Clone)")]
	[InlineData("Cow", "BloodEffect(Clone)")]
	[InlineData("Barrel", "")]
	public void PeopleAndAnimalsLeaveBlood(string name, string effects) {
		GoatScene.Load("GamePlayScene1");
		Assert.Equal(effects, Field(Do("hit " + name), "effects"));
	}
	
	[Fact]
	public void WaterAndSandLeaveTheColliderAloneInGamePlayScene3() {
		GoatScene.Load("GamePlayScene3");
		Do("stay Water");
		Assert.Equal("2.00", Field(Do("stay Sand"), "center"));
	}
	
	[Fact]
	public void OffTheGroundTheGoatIsPulledDownAndHeldAtTheWater() {
		GoatScene.Load("GamePlayScene1");
		Do("goto 10 5 10");
		Do("wait 0.1");
		Assert.True(Goat.transform.position.y < 5);
		// After a further second y settles at -1.64, with x and z unchanged at 10.
		Assert.Equal("10.00,-1.64,10.00", Field(Do("wait 1"), "pos"));
	}
}
