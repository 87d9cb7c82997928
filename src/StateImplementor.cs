using UnityEngine;

/// <summary>
/// Base of a MonoBehaviour driven by State objects: Update runs the current state's Update, and
/// UpdateState asks the current state's End handler before switching (false keeps the state).
/// </summary>
public class StateImplementor : MonoBehaviour
{
	public State currentState;
	public State prevState;

	// Handlers are wired here, so an UpdateState from another object's Start finds them ready.
	protected virtual void Awake()
	{
		SetupStateHandlers();
	}

	protected virtual void Start()
	{
	}

	protected virtual void Update()
	{
		if (currentState != null && currentState.Update != null)
		{
			currentState.Update();
		}
	}

	protected virtual void SetupStateHandlers()
	{
	}

	/// <summary>
	/// Switches to newState, also when it is the current one (the state begins again).
	/// </summary>
	public void UpdateState(State newState)
	{
		if (currentState != null && currentState.OnStateEnded != null && !currentState.OnStateEnded(newState))
		{
			return;
		}

		prevState = currentState;
		currentState = newState;

		if (newState.OnStateBegin != null)
		{
			newState.OnStateBegin();
		}
	}
}
