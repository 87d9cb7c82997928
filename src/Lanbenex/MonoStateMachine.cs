/*
 * A generic state machine that holds one current MonoState<T> and a registry of state instances
 * keyed by each state's runtime type. The constructor registers and begins the initial state, and
 * any other state must be added with addState before changeState can switch to it. update sends
 * each frame to the current state. changeState ends the outgoing state, records it on the target
 * as both previousState and lastState, then begins the target and raises onStateChanged.
 * changeToPreviousState walks back along previousState.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace Lanbenex
{
	public sealed class MonoStateMachine<T>
	{
		protected T _context;
		private MonoState<T> _currentState;
		private List<object> _activedState = new List<object>();
		
		/// <summary>
		/// 存储已经生成的状态.
		/// </summary>
		private Dictionary<Type, MonoState<T>> _states = new Dictionary<Type, MonoState<T>>();
		
		/// <summary>
		/// 初始化状态池.
		/// </summary>
		/// <param name="context">Context.</param>
		/// <param name="initialState">Initial state.</param>
		public MonoStateMachine(T context, MonoState<T> initialState)
		{
			_context = context;
			
			initialState.setMachineAndContext(this, context);
			
			// Keying by runtime type allows one instance per concrete state class, so registering
			// a second state of the same type replaces the first.
			_states[(initialState.GetType())] = initialState;
			_currentState = initialState;
			_currentState.begin();
		}
		
		
		public event Action onStateChanged;
		
		
		
		public MonoState<T> currentState {
			get{ return _currentState; }
		}
		
		public List<object> activedState
		{
			get{ return _activedState; }
		}
		
		
		
		public void addState(MonoState<T> state)
		{;
			_states[state.GetType()] = state;
			state.setMachineAndContext(this, _context);
		}
		
		public void update(float deltaTime)
		{
			// update below re-reads _currentState, so if reason switches state, the new state
			// receives this frame's update.
			_currentState.reason();
			_currentState.update(deltaTime);
		}
		
		public R changeState<R>(bool endPrevious = true) where R : MonoState<T>
		{
			Type stateType = typeof(R);
			
			//跳过如果当前状态与要改变的状态相同
			if (_currentState.GetType () == stateType)
				return _currentState as R;
			
			//退出之前的状态
			if (endPrevious && _currentState != null)
			{
				_currentState.end();
				// The outgoing state's own previous state is also ended if it is still active.
				if (_currentState.previousState != null && _currentState.previousState.isActived)
					_currentState.previousState.end();
			}
			
			// 交换状态 ，并进行开始操作
			_states[stateType].previousState = _currentState;
			
			//记录上一状态，为回退做准备
			_states [stateType].lastState = _currentState;
			_currentState = _states[stateType];
			_currentState.begin();
			
			// 发送事件通知
			if (onStateChanged != null)
				onStateChanged();
			
			// 返回新状态
			return _currentState as R;
		}
		
		public MonoState<T> changeToPreviousState()
		{
			if (_currentState != null && _currentState.previousState != null)
			{
				_states[_currentState.previousState.GetType ()].lastState = _currentState;
				// 退出之前的状态
				_currentState.end();
				
				// 交换状态
				_currentState = _currentState.previousState;
				
				// A previous state left running, for example by changeState with endPrevious
				// false, gets update(0f) instead of a second begin.
				if (!_currentState.isActived)
				{
					_currentState.begin();
				}
				else
				{
					_currentState.update(0f);
				}
				
				if (onStateChanged != null)
					onStateChanged();
			}
			
			// With no current or previous state, nothing changes, no event fires and the current
			// state is returned.
			return _currentState;
		}
	}
}
