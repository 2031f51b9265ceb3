using UnityEngine;
using Hello.Validation;

/* ChunkSpawner
 * 
 * Description:
 *		Holds a deck of the child chunks, which can be shuffled, set up and despawned.
 * 
 * Accessed Statically(extenally):
 *		Nothing of interest.
 * 
 * Accessed dynamically(externally):
 *		Nothing of interest.
 * 
 * */

public class ChunkSpawner : ValidatableMonoBehaviour {
	
	public Vector3 startPosition;
	
	internal UDDeck<Chunk> deck;
	
	[ContextMenu("Align Chunks")]
	private void AlignChunks() {
		
		// Lines the child chunks up end to start, beginning at the origin.

		var children = this.GetComponentsInChildren<Chunk>(true);
		
		// Throws when there are no child chunks.
		children[0].transform.position = Vector3.zero;
		for(int i = 1; i < children.Length; i++) {
			children[i].transform.position = children[i-1].endAnchor.transform.position - children[i].startAnchor.localPosition;
		}
	}
	
	protected override void OnValidateComponent(ValidationResultHandler pResultHandler) {
		
		this.transform.localPosition = Vector3.zero;
		
		// Rebuilt on every validation, dropping any hand; inactive chunks are included.
		deck = new UDDeck<Chunk>(this.GetComponentsInChildren<Chunk>(true));
		
		foreach(var d in deck.deck) {
			d.Validate(pResultHandler);
		}
	}
	
	public virtual void Setup(Mission pMission) {
		// Returns every drawn chunk to the deck before shuffling, so the shuffle covers all
		// chunks.
		while(deck.hand.Count > 0) {
			DespawnFirstInHand();
		}
		deck.ShuffleDeck();
		foreach(var c in deck.deck) {
			c.Hide();
			c.Setup(pMission);
		}
	}
	
	public Chunk DespawnFirstInHand() {
		// An empty hand yields null here and Hide throws, so call only when something was pulled.
		var current = deck.firstInHand;
		current.Hide();
		deck.Discard(current);
		return current;
	}
	
	public Chunk DespawnLastInHand() {
		var current = deck.lastInHand;
		current.Hide();
		deck.Discard(current);
		return current;
	}
}
