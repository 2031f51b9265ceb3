/*
 * Keeps items in two lists: Pull moves the front of the deck to the end of the hand, and Discard
 * moves an item from the hand back to the end of the deck.
 */
using UnityEngine;
using System.Collections.Generic;

public class UDDeck<T> {
	
	internal List<T> hand;
	internal List<T> deck;
	
	public UDDeck() {
		deck = new List<T>();
		hand = new List<T>();
	}
	
	public UDDeck(IEnumerable<T> items) : this() {
		foreach(var i in items) {
			deck.Add(i);
		}
	}
	
	public void Add(T item) {
		deck.Add(item);
	}

	public void ShuffleDeck() {
		for(int i = 0; i < deck.Count; i++) {
			T temp = deck[i];
			// Each slot swaps with a random index over the whole list, so an item may swap with
			// itself or move more than once.
			int randomIndex = Random.Range(0, deck.Count);
			deck[i] = deck[randomIndex];
			deck[randomIndex] = temp;
		}
	}

	public T Pull() {
		if(deck.Count > 0) {
			var card = deck[0];
			deck.RemoveAt(0);
			hand.Add(card);
			return card;
		}
		Debug.Log("Pulling from empty deck, returning null");
		return default(T);
	}
	
	public void Discard(T item) {
		if(!hand.Contains(item)) {
			Debug.LogError("Trying to discard item not in hand");
		}
		hand.Remove(item);
		deck.Add(item);
	}
	
	public T lastInHand { get {
			if(hand.Count == 0) {
				return default(T);
			}
		return hand[hand.Count-1];
		}
	}
	public T firstInHand { get {
			if(hand.Count == 0) {
				return default(T);
			}
			return hand[0];
		}
	}

}
