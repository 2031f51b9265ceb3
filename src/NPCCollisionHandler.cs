/*
 * Fades an NPC vehicle out by driving an '_Alpha' float on its materials, then hands the vehicle
 * back through Traffic.Disconnect. In play mode, validation collects the instance materials that
 * have that property. In edit mode it only checks that some shared material has it.
 */
using UnityEngine;
using Hello.Validation;
using System.Collections.Generic;

public class NPCCollisionHandler : ValidatableMonoBehaviour
{
	const float FADE_TIME = 1f;
	const string ALPHA = "_Alpha";

	bool fading;
	float fadeTimer;

	Traffic traffic;

	[System.NonSerialized]
	public bool damagedPlayer;
	List<Material> materialList = new List<Material>();

	protected override void OnValidateComponent(ValidationResultHandler pResultHandler)
	{
		traffic = GetComponent<Traffic>();
		if(traffic == null) {
			pResultHandler(new ValidationResult { message = "No Traffic on " + name, source = this });
		}

		Renderer[] renderers = GetComponentsInChildren<Renderer>();
		materialList.Clear();
		var _hasMaterialWithMaterial = false;
		foreach(var renderer in renderers) {
			if(Application.isPlaying) {
				foreach(var material in renderer.materials) {
					if(material.HasProperty(ALPHA)) {
						_hasMaterialWithMaterial = true;
						materialList.Add(material);
					}
				}
			} else {
				foreach(var material in renderer.sharedMaterials) {
					if(material != null && material.HasProperty(ALPHA)) {
						_hasMaterialWithMaterial = true;
					}
				}
			}
		}
		if(!_hasMaterialWithMaterial) {
			pResultHandler(new ValidationResult { message = "No material with property '_Alpha' in " + name + " or it's children", source = this });
		}
	}

	public void StartFade()
	{
		if(fading) return;
		fadeTimer = FADE_TIME;
		fading = true;
	}

	public void StopFade()
	{
		if(!fading) return;
		fadeTimer = 0f;
		fading = false;
	}

	void Update()
	{
		if(!fading) return;

		fadeTimer -= Time.deltaTime;

		if(fadeTimer <= 0f) {
			StopFade();
			traffic.Disconnect();
		}

		// Alpha falls with the square of the remaining time, so 0.5 s left gives 0.25. When the
		// timer runs out, StopFade has already set it to zero, so the last value written is 0.
		SetAlpha(fadeTimer * fadeTimer / FADE_TIME);
	}

	void SetAlpha(float pAlpha)
	{
		foreach(Material mat in materialList) {
			mat.SetFloat(ALPHA, pAlpha);
		}
	}

	/// <summary>
	/// Restores full opacity and clears the damage flag. Traffic.Connect calls this each time a
	/// vehicle is reused.
	/// </summary>
	public void Reset()
	{
		SetAlpha(1f);
		damagedPlayer = false;
	}
}
