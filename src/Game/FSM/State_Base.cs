/*
 * Base state that forwards each explicitly implemented I_State call to a protected virtual hook
 * with an empty default, so subclasses override only the hooks they need.
 */
using UnityEngine;

namespace Game.FSM
{
	public abstract class State_Base : I_State
    {
		/// <summary>
		/// The parent argument is ignored; only OnInit runs.
		/// </summary>
		void I_State.Init(I_State_Parent parent)
        {
            OnInit();
        }
        void I_State.Enter()
        {
            OnEnter();
        }
		void I_State.Exit()
		{
			OnExit();
		}
		void I_State.Update()
		{
			OnUpdate();
		}
		void I_State.FixedUpdate()
		{
			OnFixedUpdate();
		}

		protected virtual void OnInit() { }
		protected virtual void OnEnter() { }
		protected virtual void OnExit() { }
		protected virtual void OnUpdate() { }
		protected virtual void OnFixedUpdate() { }
	}

	public interface I_State_Parent
	{
		public void Change_State(string state_ID)
		{
		}
	}
}
