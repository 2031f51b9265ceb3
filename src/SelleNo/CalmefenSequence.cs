/*
 * A sequence is itself an action that owns a list of containers, each placing a child action
 * between begin and end on a timeline. Because a child can be another sequence, sequences nest.
 * OnInitialize prepares the list, OnActionEnter resets each container's inside flag, and OnAction
 * maps the normalized 0–1 time it receives onto the timeline so that each container can enter,
 * drive or leave its action. Stop and OnActionPause pass down to the children, and Sample runs one
 * enter, play, leave and stop cycle in a single call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SelleNo.Core;


namespace SelleNo
{
	public class CalmefenSequence : CalmefenAction
	{
		public List<CalmefenActionContainer> actionContainers = new List<CalmefenActionContainer>();

		public float position { get; private set; }
		public float length { get; private set; }
		public float editorHeight { get; private set; }
		
		private float fromTime;
		private float toTime;
		
		public CalmefenSequence()
		{
		}

		void InitializeActionContainer( CalmefenActionContainer actionContainer )
		{
			actionContainer.Initialize();
		}

		void GetMaxLength( CalmefenActionContainer actionContainer )
		{
			length = Mathf.Max( length, actionContainer.end );
		}

		void GetMaxHeight( CalmefenActionContainer actionContainer )
		{
			editorHeight = Mathf.Max( editorHeight, actionContainer.heightPos );
		}

		int ForwardSort( CalmefenActionContainer actionContainerA, CalmefenActionContainer actionContainerB )
		{
			// Orders containers by begin, so forward playback visits them in start order.
			return actionContainerA.begin.CompareTo( actionContainerB.begin );
		}
		
		void ResetActionContainer( CalmefenActionContainer actionContainer )
		{
			actionContainer.Reset();
		}

		void UpdateActionContainerTime( CalmefenActionContainer actionContainer )
		{
			actionContainer.Update( fromTime, toTime );
		}

		void StopActions( CalmefenActionContainer actionContainer )
		{
			// A nested sequence stops its own children instead of getting OnActionLeave itself.
			if ( actionContainer.action is CalmefenSequence )
			{
				( actionContainer.action as CalmefenSequence ).Stop();
			}
			else
			{
				actionContainer.action.OnActionLeave();
			}
		}

		void PauseActions( CalmefenActionContainer actionContainer )
		{
			actionContainer.action.OnActionPause();
		}


		public bool ContainsAction<T>( T action ) where T : CalmefenAction
		{
			for ( int i = 0; i < actionContainers.Count; i++ )
			{
				CalmefenActionContainer actionContainer = actionContainers[i];

				// Matches by reference and also searches nested sequences; HasAction and GetAction
				// below check only this level, by name and type.
				if ( actionContainer.action == action || ( actionContainer.action is CalmefenSequence && ( actionContainer.action as CalmefenSequence ).ContainsAction<T>( action ) ) )
				{
					return true;
				}
			}
			
			return false;
		}

		public bool HasAction<T>( string action ) where T : CalmefenAction
		{
			for ( int i = 0; i < actionContainers.Count; i++ )
			{
				CalmefenActionContainer actionContainer = actionContainers[i];

				if ( actionContainer.action.action == action && actionContainer.action is T )
				{
					return true;
				}
			}
			
			return false;
		}

		public T GetAction<T>( string action ) where T : CalmefenAction
		{
			for ( int i = 0; i < actionContainers.Count; i++ )
			{
				CalmefenActionContainer actionContainer = actionContainers[i];

				if ( actionContainer.action.action == action && actionContainer.action is T )
				{
					return actionContainer.action as T;
				}
			}
			
			// Returns null when no direct child matches both the name and the type.
			return null;
		}

		public void Sample( float sampleFrom, float sampleTo )
		{
			OnActionEnter();
			
			OnAction( sampleFrom, sampleTo );
			
			OnActionLeave();
			
			Stop();
		}

		public override void OnInitialize()
		{
			InitializeCurve();

			// Walks backward so that removing an entry does not skip the one after it.
			for ( int i = actionContainers.Count - 1; i >= 0; i-- )
			{
				if ( actionContainers[i].action == null )
				{
					actionContainers.Remove( actionContainers[i] );
				}
			}
			
			// Length becomes the largest end among the containers, counted from 0, and
			// editorHeight becomes the largest heightPos.
			length = 0f;
			editorHeight = 0f;
			
			actionContainers.ForEach( InitializeActionContainer );
			actionContainers.ForEach( GetMaxLength );
			actionContainers.ForEach( GetMaxHeight );
			actionContainers.ForEach( ResetActionContainer );
			// Sorting last leaves the OnAction loops in begin order.
			actionContainers.Sort( ForwardSort );
		}

		public override void OnActionEnter()
		{
			actionContainers.ForEach( ResetActionContainer );
		}

		public override void OnAction( float fromTime, float toTime )
		{
			// Inputs are fractions of the sequence: with length 10, a step from 0.2 to 0.3 becomes
			// 2 to 3 in container time, while position keeps the fraction 0.3.
			this.fromTime = fromTime * length;
			this.toTime = toTime * length;
			this.position = toTime; 
			
			// Backward steps visit containers in reverse begin order, so later actions leave
			// before earlier ones re-enter.
			if ( fromTime <= toTime )
			{
				for ( int i = 0; i < actionContainers.Count; i++ )
				{
					UpdateActionContainerTime( actionContainers[i] );
				}
			}
			else
			{
				for ( int i = actionContainers.Count - 1; i >= 0; i-- )
				{
					UpdateActionContainerTime( actionContainers[i] );
				}
			}
		}
		
		public override void OnActionPause()
		{
			actionContainers.ForEach( PauseActions );
		}
		
		public override void OnActionLeave()
		{
		}

		public override float GetContentDuration()
		{
			// Recomputes length from the current ends, so it reflects containers edited since
			// initialization.
			length = 0f;
			
			actionContainers.ForEach( GetMaxLength );
			
			return length;
		}

		public void Stop()
		{
			actionContainers.ForEach( StopActions );
		}
	}
}
