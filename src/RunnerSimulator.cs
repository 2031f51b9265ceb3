/*
 * Empty component; Start and Update do nothing.
 */
using UnityEngine;

public class RunnerSimulator : MonoBehaviour {
	
	void Start () {
	
	}
	
	void Update () {
	
	}
}
