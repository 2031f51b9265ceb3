/*
 * Plays a sequence player when a collider enters this object's trigger. OnValidateComponent looks
 * up the player at "/Sequence" and reports a result when the collider is missing or is not a
 * trigger. The player is only assigned there, so validation must run before any entry.
 */
using UnityEngine;
using Hello.Validation;

[RequireComponent(typeof(BoxCollider))]
public class SequenceTrigger : ValidatableMonoBehaviour {
	
	SelleNo.CalmefenSequencePlayer calmefenSequencePlayer;
	
	override protected void OnValidateComponent (ValidationResultHandler pResultHandler)
	{
		calmefenSequencePlayer = GetElement<SelleNo.CalmefenSequencePlayer>("/Sequence");
		
		var col = GetComponent<Collider>();
		if (col == null)
		{
			pResultHandler(new ValidationResult() { message = "No Collider", source = this});
		}
		else if (!col.isTrigger)
		{
			pResultHandler(new ValidationResult() { message = "Collider needs to be trigger", source = this});
		}
		
	}
	
	void OnTriggerEnter(Collider col)
	{
		calmefenSequencePlayer.Play();
	}
	
}
