/*
 * Builds small scenes by hand from plain GameObjects and checks the prototype flight, pause,
 * endless-section, shooting, physics and PUN demo scripts in the engine's step loop. Make places
 * an active object. Prefab makes an inactive one that is either given to Engine.MakePrefab as a
 * template or used as is, and clones are then found by their "(Clone)" names. Each test ends by
 * checking that the engine logged no exception.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The leftover prototype and demo scripts run in the engine stand-in.
public class PrototypeTests
{
	static GameObject Make(string name, Vector3 at)
	{
		GameObject go = new GameObject(name);
		go.transform.position = at;
		return go;
	}

	/// <summary>
	/// Inactive, so it takes no part in the scene itself and serves only as something to copy.
	/// </summary>
	static GameObject Prefab(string name)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		return go;
	}

	[Fact]
	public void PrototypeFlightScriptFliesItsPlaneAndPausesWithTheButtons()
	{
		GameRun.Fresh();
		new GameObject("Scripts").AddComponent<SenceBank>();
		PauseGame pause = new GameObject("ButtonScripts").AddComponent<PauseGame>();
		pause.PauseBG = new GameObject("PauseBG");
		pause.PauseBG.SetActive(false);
		pause.Buttons = new GameObject("Buttons");
		GameObject plane = new GameObject("Plane");
		plane.AddComponent<Rigidbody>();
		GameObject body = new GameObject("Body");
		body.transform.parent = plane.transform;
		FlyControl fly = body.AddComponent<FlyControl>();
		fly.FlySpeed = 10;
		fly.GameStart = fly.UseGravitySensor = true;
		// For one second at FlySpeed 10 the plane moves about 10 on z. The 0.5 tilt with the
		// gravity sensor on takes it to about -1.5 on x.
		Input.acceleration = new Vector3(0, 0.5f, 0);

		Engine.Run(1f);
		Assert.InRange(plane.transform.position.z, 9.5f, 10.5f);
		Assert.InRange(plane.transform.position.x, -1.6f, -1.4f);

		// While paused the plane stays put over 30 steps, the pause background shows and the
		// buttons hide. ClickResume lets it move forward again.
		pause.SendMessage("ClickPause");
		Vector3 at = plane.transform.position;
		Engine.Step(30);
		Assert.Equal(at, plane.transform.position);
		Assert.True(pause.PauseBG.activeSelf && !pause.Buttons.activeSelf);
		pause.SendMessage("ClickResume");
		Engine.Step(3);
		Assert.True(plane.transform.position.z > at.z);
		pause.SendMessage("ClickPause");
		pause.SendMessage("ClickExit");   // from the pause menu: the map runs at normal speed
		// The time scale check shows that exiting from the pause menu leaves time running.
		Assert.Equal("Map", Application.loadedLevelName);
		Assert.Equal(1f, Time.timeScale);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void LeftoverAndDemoScriptsRunInTheEngine()
	{
		GameRun.Fresh();
		// Endless sections: a trigger spawns the next one ahead; those far behind the camera go.
		GameObject section = Prefab("Section");
		// The bank has two entries: a Section template and a plain inactive Other. The last
		// assertion of the test shows that repeated spawns also reach Other.
		new GameObject("Scripts").AddComponent<SenceBank>().Sences = new[] { Engine.MakePrefab(section).transform, Prefab("Other").transform };
		// The first spawned section lands at this z of 20.
		Make("SenceBornpos", new Vector3(0, 0, 20));
		GameObject start = Make("Sence07", Vector3.zero);
		TriggerBornSence born = new GameObject("Plane").AddComponent<TriggerBornSence>();
		GameObject trigger = Make("Trigger", new Vector3(0, 0, 10));
		trigger.tag = "SenceBornTrigger";
		// The camera is at z 100, so the starting section at 0 and the clone at 20 are far behind
		// it and are gone after the 11 s run.
		GameObject cam = Make("Camera", new Vector3(0, 0, 100));
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		Engine.Step();
		// One trigger entry moves the trigger from z 10 to 29.4 (checked to three decimals) and
		// spawns Section at z 20.
		born.SendMessage("OnTriggerEnter", trigger.AddComponent<BoxCollider>());
		Assert.Equal(29.4f, trigger.transform.position.z, 3);
		Assert.Equal(20f, GameObject.Find("Section(Clone)").transform.position.z);

		// Shooting while pressed; gravity, force and character bodies move.
		Make("ShootPos", new Vector3(0, 0, 1));
		GameObject bullet = Prefab("Bullet");
		bullet.AddComponent<Rigidbody>();
		Shoot gun = new GameObject("Gun").AddComponent<Shoot>();
		gun.bullet = Engine.MakePrefab(bullet).transform;
		// The press keeps the gun firing. After 11 s more than ten rigidbodies move at (0, 0, 6),
		// which counts the bullets.
		gun.SendMessage("OnPress", true);
		GameObject sun = Make("Sun", new Vector3(0, 50, 0));
		sun.AddComponent<Rigidbody>().useGravity = false;
		sun.AddComponent<SphereCollider>();
		// The Sun has gravity of its own turned off and carries Gravity. Over the run the Rock at
		// x 10 ends below x 10.
		sun.AddComponent<Gravity>();
		GameObject rock = Make("Rock", new Vector3(10, 50, 0));
		rock.AddComponent<Rigidbody>();
		rock.AddComponent<SphereCollider>();
		GameObject walker = Make("Walker", new Vector3(0, -50, 0));
		walker.AddComponent<ForceMovement>();
		GameObject character = Make("Character", new Vector3(0, -80, 0));
		character.AddComponent<CharacterControls>();

		// PUN demos: keys move one's own object, a view made by hand appears and is clicked away.
		PhotonNetwork.offlineMode = true;
		GameObject box = Make("Box", new Vector3(0, -100, 0));
		box.AddComponent<MoveByKeys>();
		// With D held for the 11 s run, the MoveByKeys box ends beyond x 50.
		Input.PressKey(KeyCode.D);
		GameObject spawnable = Prefab("Spawnable");
		spawnable.AddComponent<OnClickDestroy>();
		GameObject allocator = new GameObject("Allocator");
		allocator.AddComponent<ManualPhotonViewAllocator>().Prefab = Engine.MakePrefab(spawnable);
		GameObject info = new GameObject("Info");
		info.AddComponent<PointedAtGameObjectInfo>();
		info.AddComponent<ServerTime>();
		info.AddComponent<HUDFPS>();
		info.AddComponent<LooseGame>();
		OnClickLoadSomething link = info.AddComponent<OnClickLoadSomething>();
		link.ResourceTypeToLoad = OnClickLoadSomething.ResourceTypeOption.Web;
		link.ResourceToLoad = "http://example.invalid/";

		Engine.Run(11f);
		// Comparing to null uses Unity's overloaded equality, which is true for a destroyed
		// object; the same holds for made below.
		Assert.True(GameObject.Find("Section(Clone)") == null && start == null);
		Assert.True(Object.FindObjectsOfType(typeof(Rigidbody)).Cast<Rigidbody>().Count(r => r.velocity == new Vector3(0, 0, 6)) > 10);
		Assert.True(rock.transform.position.x < 10 && walker.transform.position.z > 20);
		Assert.True(character.transform.position.y < -80 && box.transform.position.x > 50);

		// Manual allocation puts the clone at (0, 5, 0). Pointing InputToEvent at it, then OnGUI
		// and OnClick on the info object open the Web resource. OnClick on the clone destroys it
		// one step later.
		allocator.GetComponent<ManualPhotonViewAllocator>().AllocateManualPhotonView();
		GameObject made = GameObject.Find("Spawnable(Clone)");
		Assert.Equal(new Vector3(0, 5, 0), made.transform.position);
		InputToEvent.goPointedAt = made;
		info.SendMessage("OnGUI");
		info.SendMessage("OnClick");
		Assert.Equal(new[] { "http://example.invalid/" }, Application.OpenedUrls);
		made.SendMessage("OnClick");
		Engine.Step();
		Assert.True(made == null);

		// The spawn trigger draws every section of the bank, the last one too.
		Assert.Contains(Enumerable.Range(0, 20).Select(n => { born.SendMessage("OnTriggerEnter", trigger.GetComponent<BoxCollider>()); return born.BornSence.name; }), n => n == "Other(Clone)");
		Assert.Empty(Engine.Exceptions);
	}
}
