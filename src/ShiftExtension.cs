/*
 * Delivers an OnShift message holding a ShiftEvent to a transform, and with ShiftUp to each parent
 * in turn, until a receiver calls Use; an event nobody uses logs a warning.
 */
using UnityEngine;

public static class ShiftExtension {
	/* Shift System
	 * This is a method of propogating events off to parents.
	 * 
	 * The system is designed to allow chain-of-responsibility communication...
	 * */
	
	public static void ShiftUp<T>(this Transform origin, T data) {
		var parent = origin;
		var e = new ShiftEvent<T>(origin, data);
		do {
			
			parent.SendMessage("OnShift",e,SendMessageOptions.DontRequireReceiver);
			// Stops at the first transform whose receivers called Use, so ancestors above it never
			// get the event.
			if(e.isUsed == true) {
				return;
			}
			
			parent = parent.parent;
			
		} while(parent != null);

		Debug.LogWarning("Unhandled shift.");
	}
	
	public static void ShiftSelf<T>(this Transform origin, T data) {
		var itself = origin;
		var e = new ShiftEvent<T>(origin, data);
		
		itself.SendMessage("OnShift",e,SendMessageOptions.DontRequireReceiver);
		if(e.isUsed == false) {
			Debug.LogWarning("Unhandled shift.");
		}
	}
}
public class ShiftEvent<T> {
	public Transform origin { get; private set; }
	public T data { get; private set; }
	public bool isUsed { get; private set; }
	
	public ShiftEvent(Transform origin, T data) {
		this.origin = origin;
		this.data = data;
	}
	
	public void Use() {
		// Once set, isUsed stays true; nothing here resets it.
		isUsed = true;
	}
}
