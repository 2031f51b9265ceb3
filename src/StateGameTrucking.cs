/*
 * Playing state for every non-runner mode chosen by StateGameSetup; all behaviour is inherited.
 */
using Hello;
using Hello.Dependency;
using SelleNo;

using UnityEngine;

public class StateGameTrucking : StateGamePlayingBase
{	
	
}
