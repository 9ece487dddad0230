/*
 * A static factory that builds behavior-tree routines for a Character. Composites (sequence,
 * selector, inverter), repeat decorators and single actions are each wrapped in a Routine, so a
 * tree can be assembled from plain calls. The last three methods combine these into ready-made
 * sequences, whose lists hold the children in the order they are added.
 */
using UnityEngine;
using System.Collections.Generic;

public class Routines
{			
		
		#region Composite Behaviors
		public static Routine sequence(Character _character,  List<Routine> routines)
		{
			return new  BehaviorSequence(_character, routines);

		}
		public static Routine selector(Character _character, List<Routine> routines)
		{
			return new Selector(_character, routines);
		}
		public static Routine inverter( Character _character, Routine routine)
		{
			return new Inverter(_character, routine);
		}
		#endregion 


		#region Basic Movement

		public static Routine moveTo(Character character, Vector3 position) 
		{
		  return new MoveTo(character, position);
		}
		public static Routine moveTo(Character character) 
		{
		  return new MoveTo(character);
		}
		public static Routine moveTo(Character character, GameObject targetObject) 
		{
		  return new MoveTo(character, targetObject);
		}




		public static Routine selectSource(Character character , GameObject source)
		{
		  return new SetSource(character, source);
		}


		
		#region Conditionals

		/// <summary>
		/// The version without a count builds a Repeat with no limit; the other version passes the
		/// number of times.
		/// </summary>
		public static Routine repeatInfinite(Routine routine)
		{
			return new Repeat(routine);
		}

		public static Routine repeat(Routine routine , int times)
		{
			return new Repeat(routine , times);
		}

		#endregion

		public static Routine wander(Character _character)
		{
			return new Wander(_character);
		}

		public static Routine sit(Character _character, float sitTime) 
		{
		  return new Sit(_character, sitTime);
		}
		
		public static Routine findSitSpot(Character _character)
		{
			return new FindSitSpot(_character);
		}
		

		/// <summary>
		/// idleInfinite uses the Idle constructor without a duration, while idle passes a duration
		/// in.
		/// </summary>
		public static Routine idleInfinite() 
		{
		  return new Idle();
		}
		public static Routine idle(float duration) 
		{
		  return new Idle(duration);
		}

		public static Routine findSleepSpot(Character _character)
		{
			return new FindSleepSpot(_character);
		}

		public static Routine sleep(Character character)
		{
			return new Sleep(character);
		}

		#endregion Basic Movement 

		#region Social Behaviors
		
		public static Routine Hide(Character _character, bool isHiding)
		{
			return new Hide(_character , isHiding);
		}


		public static Routine LeaveBuilding(Character _character, GameObject _target)
		{
			return new LeaveOccupants(_character , _target);
		}

		#endregion


		#region Conditionals 
		public static Routine isAtDestination(Character _character)
		{
			return new IsAtDestination(_character);
		}
		#endregion

		public static Routine LeaveAndGather(Character _character,float duration)
		{

			// The steps go to the fixed point (20, 20, -20), hide, wait for the given duration,
			// show again and return to the origin.
			List<Routine> composite = new List<Routine>();
			composite.Add(moveTo(_character,new Vector3(20f,20f,-20f)));
			composite.Add(Hide(_character , true));
			composite.Add(idle(duration));
			composite.Add(Hide(_character , false));
			composite.Add(moveTo(_character, new Vector3( 0f, 0f, 0f)));

			return sequence(_character , composite);
		}

		public static Routine WanderAndIdle(Character _character , float Idletime)
		{
			List<Routine> composite = new List<Routine>();
			// Idle is added before wander, so it comes first in the sequence.
			composite.Add(idle(Idletime));
			composite.Add(wander(_character));

			return sequence(_character , composite);

		}

		/// <summary>
		/// This behavior makes a pip find the "Sit spot" position to go to the closest free one. 
		/// </summary>
		/// <param name="_character">_character.</param>
		/// <param name="sitTime">Sit time.</param>
		public static Routine GoAndSit(Character _character , float sitTime)
		{
			List<Routine> composite = new List<Routine>();
			List<Routine> composite2 = new List<Routine>();

			// COMPOSITE 1
			composite.Add(findSitSpot(_character));
			// The moveTo version without a target is used here, so no position is given.
			composite.Add(moveTo(_character));
			composite.Add(sit(_character , sitTime));
			// targetObject is read from pipData when the tree is built, not when the leave step
			// runs.
			composite.Add(LeaveBuilding(_character , _character.pipData.pipTownData.targetObject));
			Routine result = sequence(_character , composite);

			// COMPOSITE 2
			composite2.Add(sit(_character , sitTime));
			composite2.Add(result);
			Selector selector1 = new Selector(_character , composite2);
			return result;
		}
	
}
