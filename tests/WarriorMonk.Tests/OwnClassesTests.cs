/*
 * Tests several shared utility classes built directly in the test: MonoSingleton lookup and
 * auto-creation, Job coroutines, ObjectRecycler pools, ElementsRandomizer weights, TimedSkill
 * timing, TextMesh word wrap, Element2D grid layout and LevelComponentFactory pooling. Host frames
 * are stepped so that Unity runs updates, coroutines and deferred destroys between checks. Set
 * writes a private field by reflection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Garlalor.Utils;
using Garlalor.WarriorMonk;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class OwnClassesTests : HostTest {
	/// <summary>
	/// GetField with NonPublic | Instance finds only fields declared on the runtime type itself,
	/// not private fields of its base classes.
	/// </summary>
	static void Set(object target, string field, object value) {
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
	}

	[Fact]
	public void SingletonIsFoundWhenItsAwakeIsHiddenAndAnAutoSingletonIsMadeOnce() {
		Assert.False(MonoSingleton<BezierCurve>.IsInited);
		GameObject path = new GameObject("path");
		path.SetActive(false);
		// The curve is added while its object is inactive, yet Instance still returns it once the
		// object is switched on.
		BezierCurve curve = path.AddComponent<BezierCurve>();
		curve.WaypointList = new List<BezierWaypoint>();
		path.SetActive(true);
		Assert.Same(curve, BezierCurve.Instance);

		Object.Destroy(path);
		// Destroy takes effect at the end of the frame, so a frame passes before IsInited reads
		// false.
		Host.Frame(0.1f);
		Assert.False(MonoSingleton<BezierCurve>.IsInited);

		JobManager jobs = JobManager.Instance;
		Assert.True(jobs != null);
		Assert.Same(jobs, JobManager.Instance);
	}

	[Fact]
	public void JobRunsAcrossFramesAndScenesPausesOnKillAndResumesOnStart() {
		int steps = 0;
		IEnumerator Count() {
			while (true) {
				steps++;
				yield return null;
			}
		}
		// Made with false, the job does not run until Start, so two frames leave steps at 0.
		Job job = Job.Make(Count(), false);
		Frames(2);
		Assert.Equal(0, steps);

		// Start runs the first step at once (1); the job survives the scene load, and two frames
		// bring steps to 3.
		job.Start();
		Assert.Equal(1, steps);
		Application.LoadLevel("InGame");
		Frames(2);
		Assert.Equal(3, steps);

		job.Kill();
		Frames(2);
		Assert.Equal(3, steps);
		job.Start();
		job.Kill();
		// Kill holds at 3; each Start runs one step at once, so Start, Kill, Start gives 5 and two
		// frames give 7.
		job.Start();
		Frames(2);
		Assert.Equal(7, steps);

		IEnumerator Once() {
			yield break;
		}
		// Kill is also called on a job whose coroutine ends on its first step.
		Job.Make(Once()).Kill();
	}

	[Fact]
	public void RecyclerReusesFreedCopiesAndGrowsWhenAllAreTaken() {
		GameObject prefab = new GameObject("effect");
		GameObject parent = new GameObject("pool");
		int made = 0;
		// The pool makes its one copy at construction and calls the callback for each copy, so
		// made counts copies.
		ObjectRecycler pool = new ObjectRecycler(prefab, 1, parent, copy => made++);
		Assert.Equal(1, made);

		GameObject first = pool.GetNextFree();
		Assert.True(first.activeSelf);
		Assert.Same(parent.transform, first.transform.parent);
		// With true, GetNextFree returns null when every copy is taken; without it, the pool grows
		// by one copy.
		Assert.Null(pool.GetNextFree(true));
		GameObject second = pool.GetNextFree();
		Assert.NotSame(first, second);
		Assert.Equal(2, made);

		// A freed copy is switched off and is the next one handed out.
		ObjectRecycler.FreeObject(first);
		Assert.False(first.activeSelf);
		Assert.Same(first, pool.GetNextFree());

		pool.FreeAllObjects();
		Assert.False(first.activeSelf || second.activeSelf);
		pool.DestroyAllObjects();
		Host.Frame(0.1f);
		Assert.True(first == null && second == null);
	}

	[Fact]
	public void RandomizerNeverDrawsAZeroWeightAndTheLastTakesTheRest() {
		// A fixed seed makes the 1000 draws repeatable.
		Random.seed = 7;
		// Three elements with two weights: easy 0.5, medium 0, and hard takes the remaining 0.5,
		// so about half the draws are easy and none are medium.
		ElementsRandomizer<string> randomizer = new ElementsRandomizer<string>(new[] { "easy", "medium", "hard" }, new[] { 0.5f, 0f });
		Dictionary<string, int> counts = new Dictionary<string, int> { { "easy", 0 }, { "medium", 0 }, { "hard", 0 } };
		for (int i = 0; i < 1000; i++) {
			counts[randomizer.Get()]++;
		}
		Assert.Equal(0, counts["medium"]);
		Assert.InRange(counts["easy"], 400, 600);
		Assert.Equal(1000, counts["easy"] + counts["hard"]);

		// A weight of 1 for the first element leaves nothing for the last.
		ElementsRandomizer<string> sure = new ElementsRandomizer<string>(new[] { "easy", "medium" }, new[] { 1f });
		for (int i = 0; i < 100; i++) {
			Assert.Equal("easy", sure.Get());
		}
	}

	[Fact]
	public void TimedSkillTicksOnGameTimeAndStopsOnceWhenItRunsOut() {
		TimedSkill skill = new TimedSkill();
		int updates = 0;
		int stops = 0;
		skill.OnUpdate += () => updates++;
		skill.OnStop = () => {
			Assert.False(skill.IsActive);
			stops++;
		};
		skill.Start(1f);
		Assert.True(skill.IsActive);

		// Five frames of 0.1 s use 0.5 of the 1 s and give five updates; with timeScale at 0 the
		// time does not move.
		Frames(5, 0.1f);
		Assert.Equal(0.5f, skill.RemainingTime, 3);
		Assert.Equal(5, updates);
		Time.timeScale = 0f;
		Frames(5, 0.1f);
		Assert.Equal(0.5f, skill.RemainingTime, 3);
		Time.timeScale = 1f;
		// Six frames are needed to pass the remaining 0.5 s; OnStop sees IsActive already false
		// and fires once, and a later Stop does not fire it again.
		Frames(6, 0.1f);
		Assert.False(skill.IsActive);
		Assert.Equal(1, stops);

		skill.Stop();
		Assert.Equal(1, stops);
	}

	[Fact]
	public void WordWrapBreaksChineseAnywhereAndLatinAtSpaces() {
		TextMesh text = new GameObject("text").AddComponent<TextMesh>();
		// At width 4, Chinese breaks after four characters; Latin words stay whole even when
		// longer than the width; a newline already in the text is kept.
		text.SetTextWithWordWrap("点击屏幕跳跃越过尖刺", 4f);
		Assert.Equal("点击屏幕\n跳跃越过\n尖刺", text.text);

		text.SetTextWithWordWrap("jump over the spikes", 3f);
		Assert.Equal("jump\nover\nthe\nspikes", text.text);

		text.SetTextWithWordWrap("按住x2金币\n好", 3f);
		Assert.Equal("按住x2\n金币\n好", text.text);
	}

	[Fact]
	public void Element2DGridLaysChildrenOutAndFitsItsBounds() {
		// A two-column grid with 2 by 1 cells places a child at the centre of its cell: x = 2 ×
		// column + 1, y = −(row + 0.5). The third entry goes to (1, −1.5), and the grid spans (0,
		// −2) to (4, 0).
		Element2D list = new GameObject("list").AddComponent<Element2D>();
		Set(list, "_type", Element2DType.Grid);
		Set(list, "_cellSize", new Vector2(2f, 1f));
		Set(list, "_columnCount", 2);
		List<Element2D> entries = new List<Element2D>();
		for (int i = 0; i < 3; i++) {
			Element2D entry = new GameObject("entry").AddComponent<Element2D>();
			entry.Min = new Vector2(-1f, -0.5f);
			entry.Max = new Vector2(1f, 0.5f);
			entry.transform.parent = list.transform;
			list.AddChildElement(entry);
			entries.Add(entry);
		}
		list.Rebuild();
		Assert.Equal(new Vector3(1f, -1.5f, 0f), entries[2].transform.localPosition);
		Assert.Equal(new Vector2(0f, -2f), list.Min);
		Assert.Equal(new Vector2(4f, 0f), list.Max);

		// With the second entry removed, the third moves up to column 1 of row 0 at (3, −0.5), and
		// the bottom rises to −1.
		list.RemoveChildElement(entries[1]);
		list.Rebuild();
		Assert.Equal(new Vector3(3f, -0.5f, 0f), entries[2].transform.localPosition);
		Assert.Equal(new Vector2(0f, -1f), list.Min);

		list.DestroyAndClearAllChildren();
		list.Rebuild();
		Assert.Equal(list.Min, list.Max);
		Host.Frame(0.1f);
		// Only children still in the grid are destroyed: the removed second entry survives the
		// frame.
		Assert.True(entries[0] == null && entries[1] != null);
	}

	[Fact]
	public void FactoryPlacesPooledPiecesOfTheSceneAndFiresOnBecomeActive() {
		GameObject items = new GameObject("ItemManager");
		// ItemManager is built inactive so its config, with every generic collection field filled
		// with an empty instance, is in place before the object wakes.
		items.SetActive(false);
		ShopItemsConfig config = ScriptableObject.CreateInstance<ShopItemsConfig>();
		foreach (FieldInfo field in typeof(ShopItemsConfig).GetFields()) {
			if (field.FieldType.IsGenericType) {
				field.SetValue(config, Activator.CreateInstance(field.FieldType));
			}
		}
		Set(items.AddComponent<ItemManager>(), "_itemsConfig", config);
		items.SetActive(true);

		FiniteLevel level = (Resources.Load("FiniteLevels/FiniteLevelConfigs") as FiniteLevelConfigs).GetLevel("C_001");
		LevelComponentFactory factory = new LevelComponentFactory();
		factory.ReloadSceneByFiniteLevel(level.Scene, level);
		// With C_001's scene loaded, Create returns null for Water.
		Assert.Null(factory.Create("Water"));

		Vector3 scale = new Vector3(2f, 1f, 1f);
		LevelComponentConfig coin = factory.Create("CoinSmall", new Vector3(5f, 1f, 0f), Quaternion.identity, scale);
		Assert.True(coin.gameObject.activeInHierarchy);
		// Placed at x = 5 with an x scale of 2, the small coin spans 4 to 6.
		Assert.Equal(4f, coin.transform.position.x + coin.GetMinX(scale));
		Assert.Equal(6f, coin.transform.position.x + coin.GetMaxX(scale));
		Assert.True(coin.GetComponent<Rigidbody>().isKinematic);

		int fired = 0;
		coin.OnBecomeActive = () => fired++;
		// A freed coin is handed out again by Create, and OnBecomeActive fires once on that reuse.
		ObjectRecycler.FreeObject(coin.gameObject);
		Assert.Same(coin, factory.Create("CoinSmall"));
		Assert.Equal(1, fired);
	}
}
