using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Game.FSM
{
	/// <summary>
	/// 状态机
	/// </summary>
	public class State_Machine : MonoBehaviour
	{
		private Character.Character_Base owner;
		[SerializeField]private Animator anim;
		public Animator Animator { get { return anim; } }
		[SerializeField] private float state_Speed;
		public string State_Cur_Name => State_Cur?.State_Name;
		public State_Character State_Cur { get; private set; }
		public State_Character State_Prv { get; private set; }
		public float Anim_Duration_Lenth { get; private set; }
		/// <summary>
		/// Anim_Duration_Lenth is already divided by state_Speed in Switch_State, so it is compared
		/// as it is here and in Get_Anim_Done.
		/// </summary>
		public bool Is_Anim_Done => Anim_Time >= Anim_Duration_Lenth;

		public bool switch_Lock;
		[SerializeField] private int state_Hash;

		[SerializeField] private float anim_Time_Start;
		public float Anim_Time => Time.time - anim_Time_Start;
		public bool Get_Anim_Done(float time) => Anim_Duration_Lenth - Anim_Time <= time;
		[SerializeField] private List<State_Character> states;
		//-----------StateName	Ex_Instance
		public Dictionary<string, State_Character> StateTable { get; protected set; }

		public virtual void Init(Character.Character_Base owner)
		{
			this.owner = owner;
			anim = GetComponentInChildren<Animator>();
			if (!anim) Debug.Log("STATE_NULL_ANIMATOR_" + owner.gameObject.name);
			// Add throws on a duplicate State_Name, so each state name must be unique.
			StateTable = new Dictionary<string, State_Character>(states.Count);


			foreach (var item in states)
			{
				StateTable.Add(item.State_Name, item);
			}

			// Idle must exist both in states and as an Animator state on layer 0, or the machine
			// starts with no state.
			Switch_State("Idle");
		}

		public void Update()
		{
			if (owner == null) return;
			State_Cur?.On_Update(this, owner);
		}
		public void FixedUpdate()
		{
			if (owner == null) return;
			State_Cur?.On_FixedUpdate(this, owner);
		}

		// 切换状态  
		// Tip: 根据Animator是否含有该状态来判断是否切换状态
		public bool Switch_State(string state_New)
		{
			// The hash must be set before Have_State, which checks the Animator against it.
			state_Hash = Animator.StringToHash(state_New);
			if (Have_State(state_New) && Switch_State(StateTable[state_New]))
			{
				return true;
			}

			return false;
		}

		// 切换状态 => 传入新状态

		private bool Switch_State(State_Character state_New)
		{
			if (state_New == null)
			{
				Debug.Log(State_Cur + "Exit,NotNext");
			}
			else
			{
				// Re-entering the current state is refused, and switch_Lock blocks every switch.
				if (State_Cur == state_New || switch_Lock) return false;

				state_Speed = state_New.State_Speed;
				anim_Time_Start = Time.time;
				State_Prv = State_Cur;
				State_Cur?.Exit(this, owner);
				State_Cur = state_New;
				State_Cur.Init(this, owner);

				// The crossfade starts only when the Animator updates, so it is updated once here
				// and the new state's length is read (the transition's target while it fades),
				// divided by the new speed. For example, a 1 s clip at speed 2 gives 0.5.
				Animator.Update(0);
				Anim_Duration_Lenth = (Animator.IsInTransition(0) ? Animator.GetNextAnimatorStateInfo(0) : Animator.GetCurrentAnimatorStateInfo(0)).length / state_Speed;
			}

			// A null state still returns true while the current state stays as it is.
			return true;
		}

		// 是否含有状态
		public bool Have_State(string newState)
		{
			if (newState == "") return false;
			if (StateTable.ContainsKey(newState))
			{
				// States in the table that are missing from Animator layer 0 count as absent.
				if (!anim.HasState(0, state_Hash)) return false;
				return true;
			}

			return false;
		}

	}

}
