/*
 * Level-select button. At validation it binds to a mission attribute named after this object,
 * finds its number text, three star sprites and intro sequence, and shows a one-based level number
 * parsed from its name. Assigning state swaps the button sprite. Setup moves each star to one of
 * two local z values and overwrites the number text.
 */
using System;
using UnityEngine;
using Hello.Validation;
using SelleNo;

public class UDButtonLevel : UDButton {
	/// <summary>
	/// Each star's local z is set to STAR_FRONT when its flag in Setup is true and to STAR_BACK
	/// when it is false.
	/// </summary>
	private const float STAR_FRONT = -100.0f;
	private const float STAR_BACK = 100.0f;
	
	public enum State { LOCKED, FINISHED, AVALIBLE };
	private State _state = State.LOCKED;
	
	private tk2dTextMesh levelNumber;
	private tk2dSprite starA;
	private tk2dSprite starB;
	private tk2dSprite starC;
	public Mission mission;
	internal CalmefenSequencePlayer sequenceIn;
	
	public bool permaLocked {
		get {
			// In the teaser build, levels at index 10 and above stay locked whatever the
			// saved progress is.
			return TeaserSettings.teaser == TeaserSettings.Teaser.TEASER_VERSION && mission.levelIndex >= 10;
		} 
	}
	
	/// <summary>
	/// The setter only stores the value and picks a sprite; there is no getter, so the value cannot
	/// be read back.
	/// </summary>
	public State state {
		set {
			_state = value;
			switch (_state) {
			case State.LOCKED:
				GetComponent<tk2dSprite>().SetSprite("level_button_locked");
				break;
			case State.FINISHED:
				GetComponent<tk2dSprite>().SetSprite("level_button_grey");
				break;
			case State.AVALIBLE:
				GetComponent<tk2dSprite>().SetSprite("level_button_red");
				break;
			}
		}
	}
	
	protected override void OnValidateComponent (ValidationResultHandler pResultHandler)
	{
		base.OnValidateComponent(pResultHandler);
		
		// The mission attribute is named after this object, so for example Level_4 looks up
		// Mission_4.
		mission = this.GetAttribute<Mission>(name.Replace("Level", "Mission"));
		
		levelNumber = this.GetElement<tk2dTextMesh>("*/LevelNumber");
		starA = this.GetElement<tk2dSprite>("*/Stars/StarA");
		starB = this.GetElement<tk2dSprite>("*/Stars/StarB");
		starC = this.GetElement<tk2dSprite>("*/Stars/StarC");
		
		// Strips the Level_ prefix and adds one, so Level_4 shows 5. Any name that is not Level_
		// followed by an integer makes int.Parse throw.
		levelNumber.text = (int.Parse(name.Replace("Level_", string.Empty)) + 1).ToString();
		
		sequenceIn = this.GetElement<CalmefenSequencePlayer>("_Sequences/SequenceIn");
	}
	
	public void Setup(int pLevelNumber, bool pStarA, bool pStarB, bool pStarC)
	{
		SetStar(starA.transform, pStarA ? STAR_FRONT : STAR_BACK);
		SetStar(starB.transform, pStarB ? STAR_FRONT : STAR_BACK);
		SetStar(starC.transform, pStarC ? STAR_FRONT : STAR_BACK);
		
		levelNumber.text = pLevelNumber.ToString();
	}
	
	private void SetStar(Transform pTransform, float pZPos)
	{
		Vector3 pos = pTransform.localPosition;
		pos.z = pZPos;
		pTransform.localPosition = pos;
	}

}
