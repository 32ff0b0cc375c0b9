// Replacement for Prime31's StateKitLite: a state machine on an enum whose states are the subclass's methods
// STATE_Enter, STATE_Tick (each Update) and STATE_Exit, found by name.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Prime31.StateKitLite
{
	public class StateKitLite<TEnum> : MonoBehaviour where TEnum : struct, IConvertible, IComparable, IFormattable
	{
		private class StateMethodCache
		{
			public Action enterState;
			public Action tick;
			public Action exitState;
		}

		protected float elapsedTimeInState = 0f;

		private Dictionary<TEnum, StateMethodCache> _stateCache;
		private StateMethodCache _stateMethods;
		private TEnum _currentState;

		protected TEnum currentState
		{
			get { return _currentState; }
			set
			{
				if (_currentState.Equals(value))
				{
					return;
				}
				_currentState = value;
				if (_stateMethods != null && _stateMethods.exitState != null)
				{
					_stateMethods.exitState();
				}
				elapsedTimeInState = 0f;
				EnterCurrentState();
			}
		}

		protected TEnum initialState
		{
			set
			{
				_currentState = value;
				EnterCurrentState();
			}
		}

		private void EnterCurrentState()
		{
			if (_stateCache == null)
			{
				BuildStateCache();
			}
			_stateMethods = _stateCache[_currentState];
			if (_stateMethods.enterState != null)
			{
				_stateMethods.enterState();
			}
		}

		private void BuildStateCache()
		{
			_stateCache = new Dictionary<TEnum, StateMethodCache>();
			foreach (TEnum state in Enum.GetValues(typeof(TEnum)))
			{
				_stateCache[state] = new StateMethodCache
				{
					enterState = Find(state + "_Enter"),
					tick = Find(state + "_Tick"),
					exitState = Find(state + "_Exit")
				};
			}
		}

		private Action Find(string methodName)
		{
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return method == null ? null : (Action)Delegate.CreateDelegate(typeof(Action), this, method);
		}

		protected virtual void Update()
		{
			elapsedTimeInState += Time.deltaTime;
			if (_stateMethods != null && _stateMethods.tick != null)
			{
				_stateMethods.tick();
			}
		}
	}
}
