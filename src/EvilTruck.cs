/*
 * Pooled enemy truck that chases a follow target, takes hits from the player or traffic and fades
 * out when its hit points run out. FixedUpdate steers it with a PID controller toward a point
 * ahead of and beside the target, and switches to the traveller's forward direction once level
 * with it. A collision that empties hp pushes the truck away with an explosion impulse and starts
 * a one-second fade of its materials, engine sound and scanner, after which Die returns the sound
 * to its pool and raises onDeath. Reset must be called on each reuse to restore position, physics,
 * alpha, sound and scanner.
 */
using UnityEngine;
using System.Collections.Generic;

public class EvilTruck : ValidatableMonoBehaviour
{
	/****************************
	 * Constants
	 */
	
	private const float INVURNABLE_TIME = 1F;

	/// <summary>
	/// Length in seconds of the death fade; alpha and volume are both scaled by the time left over
	/// this length.
	/// </summary>
	private const float FADE_TIME = 1F;
	
	private const string ALPHA = "_Alpha";
	
	/* these are in meters */
	private const float TARGET_POINT_FORWARD_OFFSET = 9F;
	private const float TARGET_POINT_SIDE_OFFSET = 6F;

	/****************************
	 * Membeters
	 */

	private ChunkTraveller traveller;
	private CarPIDSteering pidSteering;
	private BoxCar ctrl;
	private Transform followTarget;

	/// <summary>
	/// Counts down after each hit; while above zero, further hits deal no damage.
	/// </summary>
	private float invurnableTimer;

	/* States */
	public float maxVelocity;
	private bool fading;
	private float fadeTimer;

	private CalmefenSequenceEffectPool engineSoundPool;
	private SelleNo.CalmefenSequencePlayer engineSound;
	private AudioSource engineSoundSource;
	private float engineBaseVolume;
	
	public System.Action onDeath;
	
	/* Health */
	public int hp;
	private CalmefenSequenceEffectPool damageEffect;
	private CalmefenSequenceEffectPool crashSoundPool;

	private EvilTruckScanner scanner;
	/// <summary>
	/// Filled only while playing, with instanced materials carrying the _Alpha property; SetAlpha
	/// writes to these.
	/// </summary>
	private List<Material> materialList = new List<Material>();
	
	protected override void OnValidateComponent(Hello.Validation.ValidationResultHandler pResultHandler)
	{
		engineSoundPool = GetAttribute<CalmefenSequenceEffectPool>("SoundTruckEnginePool");
		crashSoundPool = GetAttribute<CalmefenSequenceEffectPool>("SoundCrashTrafficPool");
		pidSteering = GetElement<CarPIDSteering>("*/");
		ctrl = GetElement<BoxCar>("*/");
		damageEffect = GetAttribute<CalmefenSequenceEffectPool>("ExplosionPool");
		scanner = GetElement<EvilTruckScanner>("*/Scanner");
		
		Renderer[] renderers = GetComponentsInChildren<Renderer>();
		materialList.Clear();
		
		bool alphaProperty = false;
		foreach (Renderer renderer in renderers)
		{
			// In play mode renderer.materials is used, so the fade changes per-instance copies; in
			// the editor only sharedMaterials are checked, so validation just confirms that the
			// property exists.
			if (Application.isPlaying)
			{
				foreach (Material material in renderer.materials)
				{
					if (material.HasProperty(ALPHA))
					{
						alphaProperty = true;

						materialList.Add(material);
					}
				}
			}
			else
			{		
				foreach (Material material in renderer.sharedMaterials)
				{
					if (material != null && material.HasProperty(ALPHA))
					{
						alphaProperty = true;
					}
				}
			}
		}
		
		if (!alphaProperty)
			pResultHandler.Invoke(new Hello.Validation.ValidationResult() { message = "No material with property '" + ALPHA + "' in " + name + " or it's children", source = this });
	}
	
	float GetDistanceToPlayer()
	{
		Plane truckPlane = new Plane(transform.forward, transform.position);
		// Signed distance of the point 9 m ahead of the target from the plane facing along the
		// truck's forward axis; it is positive when that point is in front of the truck.
		Vector3 targetPoint = followTarget.position + followTarget.forward * TARGET_POINT_FORWARD_OFFSET;
		return truckPlane.GetDistanceToPoint(targetPoint);
	}
	
	float GetWantedVelocity()
	{
		// Speed scales linearly with that distance and reaches maxVelocity at 8 m: at 4 m the
		// truck asks for half of maxVelocity, and when the point is behind the truck it asks for
		// zero.
		return Mathf.Clamp01(GetDistanceToPlayer()/ 8F) * maxVelocity;
	}

	Vector3 GetSteeringDirection()
	{
		Plane truckSide = new Plane(transform.right, transform.position);

		// When the target is on the truck's right-hand side the multiplier is -1, so the aim point
		// lies on the target's left, on the truck's side, 6 m across and 9 m ahead.
		float offsetMultiplier = (truckSide.GetSide(followTarget.position) ? -1F : 1F);
		Vector3 targetPoint = followTarget.position + followTarget.right * offsetMultiplier * TARGET_POINT_SIDE_OFFSET + followTarget.forward * TARGET_POINT_FORWARD_OFFSET;
		Vector3 direction = (targetPoint - transform.position).normalized;
		
		return direction;
	}
	
	void Update()
	{
		if (engineSound != null)
		{
			engineSound.transform.position = transform.position;
		}

		// Everything below runs only during the death fade.
		if (!fading)
			return;
		
		fadeTimer -= Time.deltaTime;
	
		if (fadeTimer <= 0F)
		{
			// Finished
			StopFade();
			// The volume is zeroed before Die, whose StopSound gives the pooled source its base
			// volume back.
			engineSoundSource.volume = 0F;
			scanner.fade = 0F;

			Die();
		}
		else
		{
			// Volume and scanner fade fall linearly, e.g. halfway through the fade both are at
			// 0.5.
			float percentLeft = fadeTimer / FADE_TIME;
			engineSoundSource.volume = engineBaseVolume * percentLeft;
			scanner.fade = percentLeft;
		}
		
		// Alpha falls with the square of the time left, so with 0.5 s left it is 0.25; once
		// finished, StopFade has already zeroed the timer, which leaves alpha at 0.
		SetAlpha((fadeTimer * fadeTimer) / FADE_TIME);
	}
	
	void FixedUpdate()
	{
		if (fading)
			return;

		if (invurnableTimer > 0F)
		{
			invurnableTimer -= Time.fixedDeltaTime;
		}
		
		// Physics steering stops entirely once a fade has begun.
		pidSteering.targetVelocity = GetWantedVelocity();

		// Within 7 m either way of level with the aim point, the truck holds the traveller's
		// forward direction instead of turning toward the side point.
		if (Mathf.Abs(GetDistanceToPlayer()) <= 7F)
			pidSteering.UpdateSteer(ctrl, traveller.carForwardVector, Time.fixedDeltaTime);
		else
			pidSteering.UpdateSteer(ctrl, GetSteeringDirection(), Time.fixedDeltaTime);
	}

	void OnDisable()
	{
		StopSound();
	}
	
	/* should be called after OnEnable */
	public void Reset(Vector3 pPosition, Quaternion pRotation, Transform pFollowTarget, ChunkTraveller pTraveller)
	{
		// Rotation and position are set directly on the rigidbody and its velocities cleared, so a
		// reused truck carries no motion over from its previous life.
		rigidbody.rotation = pRotation;
		rigidbody.position = pPosition;
		
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
		rigidbody.WakeUp();
		
		followTarget = pFollowTarget;
		traveller = pTraveller;

		fading = false;
		scanner.fade = 1;
		StopFade();
		SetAlpha(1F);

		ctrl.paused = false;
		ctrl.enabled = true;
		
		// An engine sound is taken from the pool only when none is held, and its volume at that
		// moment is kept as the base for the fade.
		if (engineSound == null)
		{
			engineSound = engineSoundPool.PlayEffectAt(transform.position, default(Quaternion));
			engineSoundSource = engineSound.GetComponentInChildren<AudioSource>();
			engineBaseVolume = engineSoundSource.volume;
		}
		
		engineSoundSource.volume = engineBaseVolume;

		scanner.Reset();
	}
	
	private void OnCollisionEnter(Collision col)
	{
		PlayerBehaviour player = col.transform.GetComponent<PlayerBehaviour>();
		Traffic traffic = col.transform.GetComponent<Traffic>();
		
		// Invalid collision
		if (player == null && traffic == null)
			return;
			
		// Hits taken during a fade or within INVURNABLE_TIME of the last hit still play the crash
		// sound but deal no damage.
		if (!fading && invurnableTimer <= 0F)
		{
			// Take damage
			damageEffect.PlayEffectAt(transform.position + Vector3.up, default(Quaternion));
			// Set on the damaging hit itself, so a second hit within one second does no damage.
			invurnableTimer = INVURNABLE_TIME;
			
			// Deals with death
			hp -= 1;
			
			// At zero hp the truck is knocked away and begins fading; later collisions during the
			// fade play only the crash sound.
			if (hp <= 0)
			{
				Explode(col);
				StartDying();
			}
		}
		
		crashSoundPool.PlayEffectAt(transform.position, default(Quaternion));
	}

	private void StartDying()
	{
		StartFade();
	}

	private void Die()
	{
		// Sound and scanner are released before onDeath is raised, so a handler that recycles the
		// truck finds the sound already returned.
		StopSound();
		scanner.Death();
		if (onDeath != null)
			onDeath();
	}

	public void StartFade()
	{
		if (fading)
			return;
		
		// A second call during a fade is ignored, so the one-second timer is not restarted.
		fadeTimer = FADE_TIME;
		fading = true;
	}
	
	public void StopFade()
	{
		if (!fading)
			return;
		
		// Ending a fade restores the scanner to full strength but not the material alpha.
		fadeTimer = 0F;
		fading = false;
		scanner.fade = 1F;
	}
	
	void Explode(Collision pCol)
	{
		ctrl.paused = true;
		ctrl.enabled = false;
		
		// Collisions can have jiggling collison points due to when they are calculated (post-physics)
		// This averages all the contact points so there is only one contact point
		const float GROUND_Y_OFFSET = -1F;
		const float EXPLOSION_FORCE_MULT = 1F;
		
		Vector3 newPoint = Vector3.zero;
		// The contact points are summed and then divided by their count to give their mean.
		foreach (ContactPoint cp in pCol.contacts)
		{
			newPoint = newPoint + cp.point;
		}
		
		newPoint = newPoint / pCol.contacts.Length;
		
		// The explosion centre is set to a fixed world height of -1, below the contact point.
		newPoint.y = GROUND_Y_OFFSET;
		
		float force = pCol.relativeVelocity.magnitude * EXPLOSION_FORCE_MULT;
		// The impulse strength is the impact speed held between 10 and 20: an impact of 5 gives 10
		// and one of 30 gives 20.
		float clampedForce = Mathf.Min(force, 20F);
		clampedForce = Mathf.Max(clampedForce, 10F);
		
		rigidbody.AddExplosionForce(clampedForce, newPoint, 10F, 0F, ForceMode.Impulse);
	}

	private void SetAlpha(float pAlpha)
	{
		foreach (Material mat in materialList)
			mat.SetFloat(ALPHA, pAlpha);
	}
	
	private void StopSound()
	{
		// The sound's position and volume are reset before it goes back to the pool so the next
		// user gets it as it was first taken.
		if (engineSound)
		{
			engineSound.Stop();
			engineSound.transform.localPosition = Vector3.zero;
			engineSoundSource.volume = engineBaseVolume;
			engineSoundPool.ReturnToPool(engineSound);
			
			engineSound = null;
		}
	}
}
