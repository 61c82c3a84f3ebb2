using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Timers and helpers for callers; the plane builder prototype.
public class HelpersTests
{
	[Fact]
	public void HelpersServeTheirCallers()
	{
		GameRun.Fresh();
		// A time event fires once when its time comes.
		Type events = typeof(TimeEventModel).Assembly.GetType("TimeEventManager");   // internal, no caller
		int fired = 0;
		events.GetMethod("AddTimeEvent", new[] { typeof(float), typeof(Action<TimeEventModel>) })
			.Invoke(null, new object[] { 1f, (Action<TimeEventModel>)(e => fired++) });
		Engine.Run(0.9f);
		Assert.Equal(0, fired);
		Engine.Run(2f);
		Assert.Equal(1, fired);
		// A repeating one fires once, then repeatCount more times.
		events.GetMethod("AddTimeEvent", new[] { typeof(float), typeof(bool), typeof(int), typeof(Action<TimeEventModel>) })
			.Invoke(null, new object[] { 1f, true, 2, (Action<TimeEventModel>)(e => fired++) });
		Engine.Run(5f);
		Assert.Equal(4, fired);
		// A callback may schedule the next event while the due ones are being run.
		var add = events.GetMethod("AddTimeEvent", new[] { typeof(float), typeof(Action<TimeEventModel>) });
		add.Invoke(null, new object[] { 1f, (Action<TimeEventModel>)(e => {
			fired++;
			add.Invoke(null, new object[] { 1f, (Action<TimeEventModel>)(next => fired += 10) });
		}) });
		Engine.Run(3f);
		Assert.Equal(15, fired);

		// RandomList: the items that pass the filter, each once, in some order; ToString2 pads the time.
		List<int> picked = new[] { 1, 2, 3, 4, 5, 6 }.RandomList(i => i % 2 == 0);
		Assert.Equal(new[] { 2, 4, 6 }, picked.OrderBy(i => i));
		Assert.Equal("1.02:03:04", new TimeSpan(1, 2, 3, 4).ToString2());
		Assert.Equal("-00:00:05", TimeSpan.FromSeconds(-5).ToString2());

		// A copy placed under a new parent as the source sat under its own.
		GameObject source = new GameObject("Cannon");
		source.transform.parent = new GameObject("Battery").transform;
		source.transform.parent.position = new Vector3(5, 0, 0);
		source.transform.localPosition = new Vector3(0, 1, 2);
		source.transform.localScale = new Vector3(2, 2, 2);
		Transform parent = new GameObject("Plane").transform;
		parent.position = new Vector3(0, 0, 100);
		GameObject copy = GameObjectUtilities.InstantiateToChildWithOrginalLocalPosition(source, parent);
		Assert.Same(parent, copy.transform.parent);
		Assert.Equal(new Vector3(0, 1, 102), copy.transform.position);
		Assert.Equal(new Vector3(2, 2, 2), copy.transform.localScale);

		// The dynamic slider plays 2.5 as two full fills and ends at half.
		UISlider slider = new GameObject("Progress").AddComponent<UISlider>();
		slider.sliderValue = 0;
		int wraps = 0;
		float last = 0;
		slider.DynamicValue(2.5f);
		Engine.RunUntil(() => { if (slider.sliderValue < last) wraps++; last = slider.sliderValue; return false; }, 90);
		Assert.Equal(2, wraps);
		Assert.Equal(0.5f, slider.sliderValue, 3);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TimersLoopIdleOnceAndRetryUntilDone()
	{
		GameRun.Fresh();
		int loop = 0, idle = 0, once = 0, tries = 0;
		InitCoroutine.Timer(1f, () => loop++, ICTType.Loop, false).Start();
		ICT idler = InitCoroutine.Timer(1f, () => idle++, ICTType.Idle, false);
		idler.Start();
		ICT single = InitCoroutine.Timer(1f, () => once++, ICTType.Once, false);
		single.Start();
		ICT retry = InitCoroutine.Timer2(0.5f, () => ++tries == 3, ICTType.Once, true);
		retry.Start();
		Engine.Run(3.5f);
		Assert.Equal(3, loop);
		Assert.Equal(1, idle);
		Assert.False(idler.Enabled || idler.IsClosed);
		Assert.Equal(1, once);
		Assert.True(single.IsClosed);
		Assert.Equal(3, tries);
		Assert.True(retry.IsClosed);

		// An idle timer starts again; a closed one does not.
		idler.Start();
		single.Start();
		Engine.Run(1.1f);
		Assert.Equal(2, idle);
		Assert.Equal(1, once);

		// A paused timer holds its time and runs on from there when started again.
		idler.Start();
		Engine.Run(0.6f);
		idler.Pause();
		Engine.Run(2f);
		Assert.Equal(2, idle);
		idler.Start();
		Engine.Run(0.3f);
		Assert.Equal(2, idle);
		Engine.Run(0.3f);
		Assert.Equal(3, idle);

		// A timer held by Pause2 and then started over runs its whole interval again.
		idler.Start();
		Engine.Run(0.5f);
		idler.Pause2();
		idler.Restart();
		Engine.Run(1.1f);
		Assert.Equal(4, idle);
	}

	// A part prefab: a mesh of n vertices along x, placed at z, with its own material.
	static AirPlaneElement Part(string name, int n, float z)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		go.transform.position = new Vector3(0, 0, z);
		go.AddComponent<MeshFilter>().sharedMesh = new Mesh { vertices = Enumerable.Range(0, n).Select(i => new Vector3(i, 0, 0)).ToArray() };
		go.AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material((Shader)null) { name = name } };
		return new AirPlaneElement { element = Engine.MakePrefab(go) };
	}

	[Fact]
	public void PlaneBuilderBuildsThePlaneFromThePartsChosenInItsTable()
	{
		GameRun.Fresh();
		GameObject builder = new GameObject("AirPlaneGenerator");
		builder.SetActive(false);
		builder.AddComponent<AirPlaneGenerator>();
		AirPlanesElementsDatabase db = builder.GetComponent<AirPlanesElementsDatabase>();
		db.bodyList.Add(Part("body01", 3, 0));
		db.headerList.Add(Part("header01", 1, 5));
		db.headerList.Add(Part("header02", 2, 6));
		db.wing_part1List.Add(Part("wing_part1_01", 2, 0));
		db.tailList.Add(Part("tail01", 1, -5));
		builder.SetActive(true);
		Engine.Step();
		Func<string> materials = () => string.Join(",", builder.GetComponent<MeshRenderer>().sharedMaterials.Select(m => m.name));
		Mesh mesh = builder.GetComponent<MeshFilter>().sharedMesh;
		Assert.Equal(7, mesh.vertexCount);
		Assert.Contains(new Vector3(0, 0, 5), mesh.vertices);
		Assert.Equal("body01,header01,wing_part1_01,tail01", materials());

		GameObject item = new GameObject("Item");
		item.AddComponent<UIAirPlaneElement>();
		GameObject table = new GameObject("Table");
		table.AddComponent<UITable>();
		table.AddComponent<UIAirPlaneElementsTable>().uiElement = Engine.MakePrefab(item);
		table.SendMessage("ButtonClicke", new GameObject("header_Button"));
		Assert.Equal(new[] { "header01", "header02" }, table.GetComponentsInChildren<UIAirPlaneElement>().Select(e => e.name));
		table.transform.Find("header02").SendMessage("OnClick");
		mesh = builder.GetComponent<MeshFilter>().sharedMesh;
		Assert.Equal("header02", AirPlaneGenerator.config.header);
		Assert.Equal(8, mesh.vertexCount);
		Assert.Contains(new Vector3(1, 0, 6), mesh.vertices);
		Assert.Equal("body01,header02,wing_part1_01,tail01", materials());
		Assert.Empty(Engine.Exceptions);
	}
}
