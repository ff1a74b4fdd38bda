/*
 * Mirrors the event names registered in Event_Module into an inspector-visible sorted list each
 * time the Event_Add event fires, and forwards Invoke calls by enum or string to Event_Module.Cal.
 * The Event_Action classes wrap a UnityAction of zero, one or two arguments behind I_Event_Action.
 */
using System;
using System.Collections.Generic;
using Game.Character;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Events;

namespace Game.Event{

	public class Event_Mgr : Singleton_Mono<Event_Mgr>
	{
		[SerializeField] List<string> event_Listener_List;

		protected override void On_Awake()
		{
			Event_Module.Add(E_Event_Name.Event_Add.ToString(), On_Event_Add);
		}
		
		public void On_Event_Add()
		{
			// This assigns the shared list itself, not a copy, so the Sort below also reorders
			// Event_Module.event_List.
			event_Listener_List = Event_Module.event_List;
			event_Listener_List.Sort();
		}


		public void Invoke(E_Event_Name event_Name)
		{
			// The enum member's name is the event key.
			Invoke(event_Name.ToString());
		}

		public void Invoke(string event_Name)
		{
			Event_Module.Cal(event_Name.ToString());
		}
	}

	public class Event_Action<T1, T2> : I_Event_Action
	{
		public UnityAction<T1, T2> action;

		public Event_Action(UnityAction<T1, T2> action)
		{
			this.action += action;
		}
	}

	public class Event_Action<T> : I_Event_Action
	{
		public UnityAction<T> action;

		public Event_Action(UnityAction<T> action)
		{
			this.action += action;
		}
	}

	public class Event_Action : I_Event_Action
	{
		public UnityAction action;

		public Event_Action(UnityAction action)
		{
			this.action += action;
		}
	}
}
