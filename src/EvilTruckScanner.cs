/*
 * Rotating scanner mounted on an enemy truck that spins up when the player enters its trigger and,
 * while scanning, calls the game root every frame and keeps itself in the root's currentScanners
 * list. It runs a state machine: HIDDEN goes to SPAWNING when the player first enters, SPAWNING
 * goes to IDLE or WARMUP when its animation ends, and WARMUP goes to SCANNING after half a second.
 * Leaving the trigger drops a warming or scanning scanner back to IDLE. The owning truck calls
 * Reset on each reuse, writes fade while dying and calls Death when removed.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class EvilTruckScanner : ValidatableMonoBehaviour
{
	private const float ACTIVE_ANGLE = 45F;
	
	private const string IDLE_NAME = "Idle";
	private const string SPAWN_NAME = "Spawn";
	private const string SCAN_NAME = "Scan";
	
	private const float WARMUP_TIME = 0.5F;
	
	/* State related */
	private enum States
	{
		// We are hidden, and have to spawn
		HIDDEN,
		// Spawning, deploying the spinning scanner
		SPAWNING,
		// Limbo, waiting for a target
		IDLE,
		// Target found, but not yet scanning
		WARMUP,
		// Scanning a target
		SCANNING,
	};
	
	private PlayerTrucker player;
	private ParticleSystem radarParticles;
	private Transform artRoot;
	/// <summary>
	/// Written by the owning truck, from 1 down to 0 while it fades out; it scales the scanning
	/// sound volume.
	/// </summary>
	public float fade;
	/// <summary>
	/// Direction in which the art root is aimed, eased each frame toward the player or toward the
	/// scanner's forward direction.
	/// </summary>
	private Vector3 lookAtOffset;
	private Animation anim;
	private float warmup_timer;
	private CalmefenSequenceEffectPool scannerSoundPool;
	private SelleNo.CalmefenSequencePlayer scannerSound;
	private AudioSource scannerSoundSource;
	private float scannerBaseVolume;
	/// <summary>
	/// Starts as HIDDEN, and Reset puts it back to HIDDEN.
	/// </summary>
	private States state;
	
	protected override void OnValidateComponent(Hello.Validation.ValidationResultHandler pResultHandler)
	{
		scannerSoundPool = GetAttribute<CalmefenSequenceEffectPool>("SoundTruckScannerPool");
		
		anim = GetElement<Animation>("*/EnemySatellite");
		
		if (anim[IDLE_NAME] == null)
			pResultHandler.Invoke(new Hello.Validation.ValidationResult() { message = "No 'Idle' Clip", source = this });
		if (anim[SCAN_NAME] == null)
			pResultHandler.Invoke(new Hello.Validation.ValidationResult() { message = "No 'Scan' Clip", source = this });
		if (anim[SPAWN_NAME] == null)
			pResultHandler.Invoke(new Hello.Validation.ValidationResult() { message = "No 'Spawn' Clip", source = this });

		radarParticles = GetElement<ParticleSystem>("*/RadarParticle");
		
		artRoot = GetElement<Transform>("*/ArtRoot");
		
		if (collider == null)
			pResultHandler.Invoke(new Hello.Validation.ValidationResult() { message = "No Collider", source = this });
	}
	
	/* We use trigger so we doesn't cost more physics bodies
	 ** Triggers should also work for raycasts */
	private void OnTriggerEnter(Collider col)
	{
		// Check for player
		PlayerTrucker trucker = GetPlayer(col.transform);
		
		// Any collider under the player's hierarchy counts, so several child colliders can each
		// trigger this.
		if (trucker)
		{
			StartScanning(trucker);
		}
	}
	
	private void OnTriggerExit(Collider col)
	{
		if (GetPlayer(col.transform) != null)
		{
			StopScanning();
		}
	}
	
	private PlayerTrucker GetPlayer(Transform check)
	{
		PlayerTrucker pt = null;
		// Walks up the hierarchy to find the player, the root object included.
		while (pt == null && check != null)
		{
			pt = check.GetComponent<PlayerTrucker>();
			
			if (pt != null)
				return pt;
			else
				check = check.parent;
		}
		
		return null;
	}
	
	private void StartScanning(PlayerTrucker pPlayer)
	{
		player = pPlayer;
		
		// A player entering during SPAWNING, WARMUP or SCANNING is only stored; Update uses it
		// when the spawn animation ends.
		if (state == States.HIDDEN)
		{
			StartSpawn();
		}
		else if (state == States.IDLE)
		{
			StartWarmUp();
		}
	}
	
	private void StopScanning()
	{
		// Leaving the root's list stops this scanner from being counted as active.
		if (player != null && player.gameRoot.currentScanners.Contains(this))
			player.gameRoot.currentScanners.Remove(this);
			
		player = null;
		
		
		// A scanner still spawning is left alone, and Update sends it to IDLE once the animation
		// ends because the player is now null.
		if (state == States.SCANNING || state == States.WARMUP)
		{
			StartIdle();
		}
	}
	
	/* Make IE ready */
	public void Reset()
	{
		// The scanning sound is taken from the pool once and then kept across resets until
		// StopSound returns it.
		if (scannerSound == null)
		{
			scannerSound = scannerSoundPool.PlayEffectAt(transform.position, default(Quaternion));
			scannerSoundSource = scannerSound.GetComponentInChildren<AudioSource>();
			scannerBaseVolume = scannerSoundSource.volume;
		}
		
		scannerSoundSource.volume = scannerBaseVolume;
		
		/* we have to hide by default as this function is called upon instantiation */
		StartHide();
	}

	void Update()
	{
		if (state == States.SPAWNING)
		{
			// The spawn animation must finish before the scanner can warm up.
			if (!anim.isPlaying)
			{
				if (player == null)
				{
					StartIdle();
				}
				else
				{
					StartWarmUp();
				}
			}
		}
		else if (state == States.WARMUP || state == States.SCANNING)
		{
			if (player == null)
			{
				Debug.LogError("State scaning without a player");
				return;
			}
			
			// Lerping by deltaTime moves the offset a fraction of the remaining gap each frame, so
			// the art turns toward the player gradually.
			lookAtOffset = Vector3.Lerp(lookAtOffset, player.transform.position - transform.position, Time.deltaTime);
			
			if (state == States.WARMUP)
			{
				warmup_timer -= Time.deltaTime;

				if (warmup_timer <= 0F)
				{
					StartScan();
				}
			}
			else if (state == States.SCANNING)
			{
				if (scannerSound != null)
				{
					scannerSound.transform.position = transform.position;
				}
				
				// The volume follows the truck's fade, e.g. fade 0.5 gives half the base volume.
				scannerSoundSource.volume = fade * scannerBaseVolume;
				
				// Called every frame while scanning, so the effect on the game root builds up with
				// time spent in range.
				player.gameRoot.OnScanned();
				
				if (!radarParticles.isPlaying)
					radarParticles.Play();
			}
		}
		else
		{
			// In HIDDEN and IDLE the art eases back to face forward.
			lookAtOffset = Vector3.Lerp(lookAtOffset, transform.forward, Time.deltaTime);
		}
		
		// The offset is levelled to the art root's height, so LookAt turns the art only around
		// its vertical axis.
		lookAtOffset.y = artRoot.position.y - transform.position.y;
		artRoot.LookAt(transform.position + lookAtOffset);
	}
	
	private void OnDisable()
	{
		StopSound();
	}

	/* Transition functions */
	private void StartSpawn()
	{
		if (state == States.SPAWNING)
			return;
		
		anim.Play(SPAWN_NAME);
		
		state = States.SPAWNING;
	}
	
	private void StartIdle()
	{
		if (state == States.IDLE)
			return;
		
		radarParticles.Stop();
		anim.CrossFade(IDLE_NAME);
		
		state = States.IDLE;
	}
	
	private void StartWarmUp()
	{
		if (state == States.WARMUP)
			return;
		
		warmup_timer = WARMUP_TIME;
		
		state = States.WARMUP;
	}
	
	private void StartScan()
	{
		if (state == States.SCANNING)
			return;
		
		// The check prevents a second entry for this scanner in the root's list.
		if (!player.gameRoot.currentScanners.Contains(this))
			player.gameRoot.currentScanners.Add(this);
		
		radarParticles.Play();
		anim.CrossFade(SCAN_NAME);
		
		scannerSoundSource.volume = scannerBaseVolume;
		
		state = States.SCANNING;
	}
	
	private void StartHide()
	{
		/* codepaths are similar to stop scanning */
		StopScanning();
		
		radarParticles.Stop();
		
		/* Move it back to the unmoving spawn animation state and not be animated */
		anim.Play(SPAWN_NAME);
		// Playing and then sampling at time zero with the clip disabled poses the model at the
		// first spawn frame without letting the clip run.
		anim[SPAWN_NAME].enabled = true;
		anim[SPAWN_NAME].time = 0F;
		anim.Sample();
		anim[SPAWN_NAME].enabled = false;

		// Hidden scanners are silent; StartScan restores the base volume.
		scannerSoundSource.volume = 0F;
		
		state = States.HIDDEN;
	}
	
	public void Death()
	{
		// The scanner removes itself from the root's list so a destroyed truck is no longer
		// counted as scanning.
		if (player != null && player.gameRoot.currentScanners.Contains(this))
			player.gameRoot.currentScanners.Remove(this);
			
		StopSound();
	}

	private void StopSound()
	{
		// The sound's position and volume are reset before it goes back to the pool.
		if (scannerSound)
		{
			scannerSound.Stop();
			scannerSound.transform.localPosition = Vector3.zero;
			scannerSoundSource.volume = scannerBaseVolume;
			scannerSoundPool.ReturnToPool(scannerSound);
			
			scannerSound = null;
		}
	}
}
