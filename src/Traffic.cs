/*
 * Drives an NPC vehicle along the terrain chunks provided by a ChunkTraveller, in one of two
 * directions. Connect takes a pooled vehicle, places it in a lane on a chunk's path and starts
 * physics. FixedUpdate steers the vehicle, tracks its distance along the current path and moves to
 * the next or previous chunk at the path ends. Disconnect freezes the vehicle and returns it to
 * its TrafficPool. In play mode, validation disconnects, so vehicles start pooled.
 */
using System;
using System.Collections.Generic;
using Hello;
using Hello.Validation;
using UnityEngine;

public class Traffic : ValidatableMonoBehaviour
{
	private const float LOOK_AHEAD = 10f;

	public enum modes
	{
		AWAY,
		TOWARDS
	}

	private ChunkTraveller traveller;
	private ChunkTerrain chunk;
	private NPCCollisionHandler collisionHandler;

	[SerializeField]
	private BoxCar ctrl;
	public CarPIDSteering pidSteering;

	/// <summary>
	/// AWAY moves along +Z and counts splinePos up. TOWARDS moves along -Z and counts it down.
	/// </summary>
	modes mode = modes.TOWARDS;

	float splinePos;
	bool waitingForChunk;

	public TrafficPool pool;
	
	float middleOffsetTarget;
	public bool isPooled = true;

	Vector3 targetVector;
	float distanceToTarget;
	
	Collider skirt;

	[NonSerialized]
	public List<Material> tintMaterials;

	protected override void OnValidateComponent(ValidationResultHandler pResultHandler)
	{
		var renderers = GetComponentsInChildren<Renderer>();

		if (renderers == null || renderers.Length == 0) {
			pResultHandler(new ValidationResult { message = "No Renderers ", source = this });
		} else {
			var hasMaterialWithTintColor = false;
			if (Application.isPlaying) {
				tintMaterials = new List<Material>();
				foreach (var renderer in renderers) {
					foreach (var material in renderer.materials) {
						if (material.HasProperty("_TintColor")) {
							tintMaterials.Add(material);
							hasMaterialWithTintColor = true;
						}
					}
				}
			} else {
				foreach (var renderer in renderers) {
					foreach (var material in renderer.sharedMaterials) {
						if (material.HasProperty("_TintColor")) {
							hasMaterialWithTintColor = true;
							break;
						}
					}
				}
			}

			if (!hasMaterialWithTintColor) {
				pResultHandler(new ValidationResult { message = "No Materials with _TintColor ", source = this });
			}
		}


		collisionHandler = GetComponent<NPCCollisionHandler>();
		if (collisionHandler == null) {
			pResultHandler(new ValidationResult { message = "No NPCCollisionHandler on " + name, source = this });
		}


		// A disabled component skips the controller, skirt and pooling setup below.
		if (!enabled) return;
		
		skirt = this.GetElement<BoxCollider>("*/");

		ctrl = GetComponent<BoxCar>();
		if (ctrl == null) {
			pResultHandler(new ValidationResult { message = "Traffic " + name + " doesn't have a controller", source = this });
		}

		pidSteering = GetComponent<CarPIDSteering>();
		if (pidSteering == null) {
			pResultHandler(new ValidationResult { message = "Traffic " + name + " doesn't have a controller", source = this });
		}

		if (Application.isPlaying) {
			Disconnect();
		}
	}

	bool ShouldBeDriving()
	{
		return chunk != null && !waitingForChunk;
	}

	void FixedUpdate()
	{
		if (isPooled || traveller == null) return;
		// A vehicle that has fallen below y = -10 is returned to the pool.
		if (transform.position.y < -10f) {
			Disconnect();
			return;
		}

		// Waiting
		if (waitingForChunk) {
			ConnectToNextChunk();
		}

		// Wander
		if (chunk != null && !waitingForChunk) {
			pidSteering.UpdateSteer(ctrl, GetForwardVector(), Time.deltaTime);

			// Pos on Spline
			Vector3 vel = rigidbody.velocity;

			// Distance advances by speed times the step. For example, 12 units/s over 0.02 s adds
			// 0.24 in AWAY mode and subtracts 0.24 in TOWARDS mode.
			splinePos += vel.magnitude * Time.deltaTime * (mode == modes.AWAY ? 1 : -1);

			// Change chunks
			if (mode == modes.AWAY && splinePos >= chunk.path.length) {
				ConnectToNextChunk();
			} else if (mode == modes.TOWARDS && splinePos <= 0) {
				ConnectToPreviousChunk();
			}

			// if at end of spline, disconnect!
			if (GetForwardVector() == Vector3.zero || IsBehindTraveller()) {
				if (IsBehindTraveller()) {
					Disconnect();
				} else if (mode == modes.AWAY) {
					if (traveller.ChunkInChunksToWalk(chunk)) {
						WaitForChunk();
					} else {
						Disconnect();
					}
				} else if (traveller.GetPreviousChunk(chunk) == null) {
					Disconnect();
				}
			}
		}
	}

	/// <summary>
	/// True when there is no traveller, or when the traveller is more than 14 units further along
	/// +Z than this vehicle. Such a vehicle is returned to the pool.
	/// </summary>
	bool IsBehindTraveller()
	{
		return traveller == null || traveller.transform.position.z > transform.position.z + 14;
	}

	public Vector3 GetForwardVector()
	{
		return Vector3.forward * (mode == modes.AWAY ? 1 : -1);
	}

	void WaitForChunk()
	{
		waitingForChunk = true;
		rigidbody.velocity = Vector3.zero;
	}

	public void Connect(ChunkTraveller pChunkTraveller, ChunkTerrain pChunkTerrain, float pMiddleOffset, float pSplinePos)
	{
		isPooled = false;
		middleOffsetTarget = pMiddleOffset;

		// Lanes LANE_1 and LANE_4 get the pool's slow speed and all others get the fast speed. A
		// negative offset selects AWAY, while zero or a positive offset selects TOWARDS.
		pidSteering.targetVelocity = pMiddleOffset == ChunkDifficulty.LANE_1 || pMiddleOffset == ChunkDifficulty.LANE_4 ? pool.slowSpeed : pool.fastSpeed;
		
		mode = middleOffsetTarget < 0 ? modes.AWAY : modes.TOWARDS;

		ConnectTraveller(pChunkTraveller);
		ConnectChunk(pChunkTerrain);

		// ConnectChunk has set splinePos to the path length. Here it is replaced by the requested
		// start position.
		if (chunk != null) {
			splinePos = pSplinePos;
			waitingForChunk = false;
			ctrl.paused = false;

			transform.position = chunk.path.GetPosition(splinePos) + chunk.startAnchor.parent.position;
			Vector3 forward = GetForwardVector();
			if (forward == Vector3.zero) {
				forward = Vector3.forward;
			}
			transform.LookAt(forward + transform.position);

			// The vehicle is shifted against its right by the offset's size, so AWAY cars facing
			// +Z move to -X and TOWARDS cars facing -Z move to +X. It is then raised one unit and
			// moved LOOK_AHEAD units back along -Z.
			transform.position = transform.position - transform.right * Mathf.Abs(middleOffsetTarget) + Vector3.up - Vector3.forward * LOOK_AHEAD;
			rigidbody.isKinematic = false;
			rigidbody.useGravity = true;
			ctrl.Reset();
			skirt.enabled = true;
		}

		collisionHandler.Reset();
	}

	void ConnectTraveller(ChunkTraveller pChunkTraveller)
	{
		traveller = pChunkTraveller;
	}

	void ConnectChunk(ChunkTerrain pChunkTerrain)
	{
		gameObject.SetActive(true);
		var oldChunk = chunk;
		chunk = pChunkTerrain;

		// Carries distance across the chunk boundary. Leaving a 50-unit chunk in AWAY mode at 52
		// gives 2 on the next chunk, and entering a 40-unit chunk in TOWARDS mode at -3 gives 37.
		// A first chunk starts at its end, and in that case the chunk must not be null.
		if (oldChunk == null) {
			splinePos = chunk.path.length;
		}
		else if (mode == modes.AWAY) {
			splinePos -= oldChunk.path.length;
		}
		else {
			splinePos += chunk.path.length;
		}
		waitingForChunk = false;
	}

	void ConnectToNextChunk()
	{
		// If there is no next chunk, an AWAY vehicle waits and retries each physics step, while a
		// TOWARDS vehicle is pooled.
		ChunkTerrain nextChunk = traveller.GetNextChunk(chunk);

		if (nextChunk != null) {
			ConnectChunk(nextChunk);
		}
		else if (mode == modes.AWAY) {
			waitingForChunk = true;
		}
		else {
			Disconnect();
		}
	}

	void ConnectToPreviousChunk()
	{
		ChunkTerrain previousChunk = traveller.GetPreviousChunk(chunk);
		if (previousChunk != null) {
			ConnectChunk(previousChunk);
		}
		else if (mode == modes.AWAY) {
			waitingForChunk = true;
		}
		else {
			Disconnect();
		}
	}

	public void Disconnect()
	{
		collisionHandler.StopFade();
		skirt.enabled = false;
		chunk = null;
		ctrl.paused = true;
		isPooled = true;
		// The body is briefly non-kinematic while its velocities are cleared. It is then left
		// kinematic and without gravity, so it stays still while pooled.
		rigidbody.isKinematic = false;
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
		rigidbody.useGravity = false;
		rigidbody.isKinematic = true;

		if (pool != null) {
			pool.ReturnToPool(this);
		}
		gameObject.SetActive(false);
	}
}
