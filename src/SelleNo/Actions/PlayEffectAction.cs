using UnityEngine;
using SelleNo.Core;

namespace SelleNo.Actions
{
	/// <summary>
	/// On entering, starts the AudioSource and the ParticleSystem on its object, where there are.
	/// </summary>
	public class PlayEffectAction : OneShotAction
	{
		protected override void OnAction()
		{
			AudioSource sound = GetComponent<AudioSource>();
			if (sound != null)
			{
				sound.Play();
			}
			ParticleSystem particles = GetComponent<ParticleSystem>();
			if (particles != null)
			{
				particles.Play();
			}
		}
	}
}
