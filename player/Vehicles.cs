using UnityEngine;

/// <summary>
/// The vehicles: the player's truck and runner (scene objects of SceneGame), and the prefabs of
/// the evil truck, the traffic cars and the characters that ride in the player's vehicle.
/// </summary>
public static class Vehicles
{
	static readonly string[] _wheelNames = { "FL", "FR", "BL", "BR" };

	/// <summary>
	/// A drivable body on pObject: Rigidbody, a solid box of pSize, a BoxCar on four sprung wheels
	/// (Wheels/FL, FR, BL, BR) and the CarPIDSteering that drives it.
	/// </summary>
	public static BoxCar Car(GameObject pObject, Vector3 pSize, float pEngineImpulse)
	{
		Build.Add<Rigidbody>(pObject);
		Build.Box(pObject, pSize, false);
		BoxCar car = Build.Add<BoxCar>(pObject);
		car.width = pSize.x;
		car.length = pSize.z;
		car.maxEngineImpulse = pEngineImpulse;

		Transform wheels = Build.Obj("Wheels", pObject.transform).transform;
		SuspensionSpring[] springs = new SuspensionSpring[_wheelNames.Length];
		for (int i = 0; i < springs.Length; i++)
		{
			// At the height of the centre of mass, so the engine's push does not pitch the body.
			Vector3 position = new Vector3((i % 2 == 0 ? -0.5f : 0.5f) * pSize.x, 0f, (i < 2 ? 0.5f : -0.5f) * pSize.z);
			springs[i] = Build.Add<SuspensionSpring>(_wheelNames[i], wheels, position);
		}
		// Serialized in the scene: BoxCar only finds its wheels itself in the editor.
		Build.Set(car, "wheels", springs);
		Build.Add<CarPIDSteering>(pObject);
		return car;
	}

	/// <summary>
	/// The player's vehicle pName (truck or runner), a PlayerTrucker with its start sound and the
	/// ArtRoot the mission's character is put under.
	/// </summary>
	public static PlayerTrucker Player(string pName, Transform pParent, Vector3 pPosition, Vector3 pSize)
	{
		GameObject go = Build.Obj(pName, pParent, pPosition);
		PlayerTrucker player = Build.Add<PlayerTrucker>(go);
		player.maxTurnDegrees = 30f;
		Build.Add<PlayerCollisionHandler>(go);
		Car(go, pSize, 2f);
		Sound("StartSound", go.transform, 1f, false);
		Build.Obj("ArtRoot", go.transform);
		return player;
	}

	/// <summary>
	/// An AudioSource pName below pParent with a placeholder clip of pSeconds.
	/// </summary>
	public static AudioSource Sound(string pName, Transform pParent, float pSeconds, bool pLoop)
	{
		AudioSource source = Build.Add<AudioSource>(pName, pParent);
		source.clip = AudioClip.Create(pName, pSeconds);
		source.loop = pLoop;
		source.playOnAwake = false;
		return source;
	}

	/// <summary>
	/// The evil truck prefab: a fading body (a material with _Alpha) carrying a Scanner with the
	/// satellite animation (Idle, Scan, Spawn), radar particles and an ArtRoot.
	/// </summary>
	public static GameObject EvilTruck()
	{
		GameObject go = new GameObject("EvilTruck");
		EvilTruck truck = Build.Add<EvilTruck>(go);
		truck.maxVelocity = 60f;
		Car(go, new Vector3(3f, 3f, 7f), 2f);
		Build.Renderer(go, Build.Material("EvilTruck", "_Alpha"));

		EvilTruckScanner scanner = Build.Add<EvilTruckScanner>("Scanner", go.transform, Vector3.up * 2f);
		BoxCollider range = scanner.GetComponent<BoxCollider>();
		range.size = new Vector3(16f, 6f, 24f);
		range.isTrigger = true;
		Animation satellite = Build.Add<Animation>("EnemySatellite", scanner.transform);
		satellite.AddClip(AnimationClip.Create("Idle", 1f, WrapMode.Loop), "Idle");
		satellite.AddClip(AnimationClip.Create("Scan", 1f, WrapMode.Loop), "Scan");
		satellite.AddClip(AnimationClip.Create("Spawn", 0.5f), "Spawn");
		Build.Add<ParticleSystem>("RadarParticle", scanner.transform);
		Build.Obj("ArtRoot", satellite.transform);
		return go;
	}

	/// <summary>
	/// A traffic car prefab of pSize, tinted and faded through its material.
	/// </summary>
	public static GameObject Traffic(string pName, Vector3 pSize)
	{
		GameObject go = new GameObject(pName);
		Build.Add<Traffic>(go);
		Build.Add<NPCCollisionHandler>(go);
		Car(go, pSize, 1f);
		Build.Renderer(go, Build.Material(pName, "_TintColor", "_Alpha"));
		return go;
	}

	/// <summary>
	/// A character prefab: a PlayerVisual with the scale states on its Animator and a Boost effect.
	/// </summary>
	public static GameObject Character(string pName)
	{
		GameObject go = new GameObject(pName);
		Build.Add<PlayerVisual>(go);
		Animator animator = Build.Add<Animator>(go);
		foreach (string state in new string[] { PlayerVisual.IDLE_STATE, PlayerVisual.SCALE_UP_STATE, PlayerVisual.SCALE_DOWN_STATE, PlayerVisual.SCALE_NORMAL_STATE })
		{
			animator.AddState(state);
		}
		Build.Renderer(go, Build.Material(pName));
		Build.Add<ParticleSystem>("Boost", go.transform);
		return go;
	}
}
