/// <summary>
/// Holds a state's name, fixed at construction, plus three public delegate fields for update, begin
/// and end callbacks.
/// </summary>
public class State {

	public delegate void StateUpdate();
    public delegate void StateBegin();
    public delegate bool StateEnded(State newstate);

    public StateUpdate Update;
    public StateBegin OnStateBegin;
    public StateEnded OnStateEnded;

    readonly string name;
    public State (string name) {
        this.name = name;
    }
	
	public string Name 
	{
		get { return name; }
	}
}
