/*
 * Holds four per-lane flags; empty and full each return a new instance, and empty has every lane
 * false.
 */
using UnityEngine;
using Hello;

[System.Serializable]
public class TrafficChunk : PropertyAttribute
{
	static public TrafficChunk empty { get{
			return new TrafficChunk{
				lanes = new bool[LANE_COUNT],
			};
		}}
	
	static public TrafficChunk full { get {
			return new TrafficChunk{
				lanes = new bool[LANE_COUNT].Map((p)=>true),
			};
		}}
	
	const int LANE_COUNT = 4;
	
	public bool[] lanes = new bool[LANE_COUNT];
}
