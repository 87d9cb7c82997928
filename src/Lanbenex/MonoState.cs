/*
 * Base for states with a context: setMachineAndContext stores the machine and context for
 * subclasses, begin and end switch isActived, and reason and update do nothing until overridden.
 */
using UnityEngine;

namespace Lanbenex
{
	/// <summary>
	/// A state driven by a MonoStateMachine: active from begin() until end().
	/// </summary>
	public class MonoState<T> : MonoBehaviour
	{
		protected MonoStateMachine<T> _machine;
		protected T _context;

		public bool isActived { get; private set; }
		public MonoState<T> previousState { get; set; }
		public MonoState<T> lastState { get; set; }

		public void setMachineAndContext(MonoStateMachine<T> machine, T context)
		{
			_machine = machine;
			_context = context;
		}

		/// <summary>
		/// Overrides must call this base for isActived to turn true; end works the same way for
		/// false.
		/// </summary>
		public virtual void begin()
		{
			isActived = true;
		}

		public virtual void end()
		{
			isActived = false;
		}

		public virtual void reason()
		{
		}

		public virtual void update(float deltaTime)
		{
		}
	}
}
