// The mission scene reached by the survival level's travel point (LoadLevel): two shielded targets to neutralize,
// a generator to lock and defend, and the mission (Neutralize_Sector12); the player, managers and HUD are the level's.
using UnityEngine;
using static Build;

public static class Mission
{
	public const string Name = "Sector12";

	static GameObject targetWreck, generatorWreck;

	internal static void BuildScene()
	{
		Level.Core(false);
		Make();

		GameObject[] targets = { Target("Target1", new Vector3(-6, 1, 12)), Target("Target2", new Vector3(6, 1, 12)) };

		// The generator: tag ApplyDamage so the player's gun hurts it; its mesh changes at two damage stages.
		GameObject genObj = Level.Box("Generator", null, new Vector3(0, 1, 22), new Vector3(2, 2, 2));
		genObj.tag = "ApplyDamage";
		Add<MeshFilter>(genObj).mesh = new Mesh { name = "Generator" };
		Audio(genObj);
		Generator gen = Add<Generator>(genObj);
		gen.Skin = Skin;
		gen.generatorLetter = "A";
		gen.health = 3500;
		gen.shield = Shield(genObj, 1.5f);
		gen.wayPoint = Tex("WayPoint", 32, 32);
		gen.damageSound = Clip("GeneratorDamage", 1);
		gen.lockDownSound = Clip("GeneratorLockDown", 1.5f);
		gen.deadReplacement = generatorWreck.transform;
		gen.guitext = Level.P.bannerText.transform;
		gen.stage1 = new Mesh { name = "Generator_Damaged" };
		gen.stage2 = new Mesh { name = "Generator_Critical" };

		// A wall rifle: the pistol alone cannot bring the generator (3500) down.
		GameObject wall = Level.Box("PickupWeapon", null, new Vector3(-6, 1, 22), new Vector3(1, 1, 0.2f));
		PickupWeapon rifle = Add<PickupWeapon>(wall);
		rifle.Skin = Skin;
		rifle.gunPlayerPrefab = Level.P.rifle;
		rifle.pickupAudio = Clip("WeaponPickup", 0.5f);
		rifle.itemName = "Rifle";

		GameObject dropPod = Level.Box("DropPod", null, new Vector3(0, 1.5f, 34), new Vector3(2, 3, 2));
		GameObject missionObj = Obj("Neutralize_Sector12");
		Neutralize_Sector12 mission = Add<Neutralize_Sector12>(missionObj);
		mission.neutrializeTarget = targets;
		mission.dropPod = dropPod;
		// defendUnits and attackUnits stay unset: the mission is Complete once the Defend waves have passed.
	}

	// A neutralize target (tag ApplyDamage) inside its shield; E drops the shield for 5 s.
	static GameObject Target(string name, Vector3 pos)
	{
		GameObject go = Level.Box(name, null, pos, new Vector3(1, 2, 1));
		go.tag = "ApplyDamage";
		Neutralize target = Add<Neutralize>(go);
		target.Skin = Skin;
		target.health = 200;
		target.shield = Shield(go, 1.2f);
		target.wayPoint = Tex("WayPoint", 32, 32);
		target.damageSound = Clip("TargetDestroyed", 1.5f);
		target.deadReplacement = targetWreck.transform;
		return go;
	}

	static GameObject Shield(GameObject owner, float radius)
	{
		GameObject shield = Obj("Shield", owner.transform);
		Add<SphereCollider>(shield).radius = radius;
		Add<MeshRenderer>(shield);
		return shield;
	}

	// The wrecks left behind, made once and kept as prefabs.
	static void Make()
	{
		if (targetWreck) return;
		targetWreck = Wreck("TargetWreck");
		generatorWreck = Wreck("GeneratorWreck");
	}

	static GameObject Wreck(string name)
	{
		GameObject go = Obj(name);
		Add<MeshRenderer>(go);
		GameObject smoke = Obj("Smoke", go.transform, new Vector3(0, 1, 0));
		Add<ParticleEmitter>(smoke);
		return Prefab(go);
	}
}
