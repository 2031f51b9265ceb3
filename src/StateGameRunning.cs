/*
 * Runner-mode playing state; all of its behaviour comes from StateGamePlayingBase.
 */
using Hello;
using Hello.Dependency;
using SelleNo;

using UnityEngine;

public class StateGameRunning : StateGamePlayingBase
{	
	
}
