/*
     * @Description: This class holds all the enums for Ad Management
*/

public delegate void Callback();

/// <summary>
/// Overloads by type-parameter count, so Callback, Callback&lt;T&gt; and so on can coexist.
/// </summary>
public delegate void Callback< T >( T arg1 );

public delegate void Callback< T, U >( T arg1, U arg2 );

public delegate void Callback< T, U, V >( T arg1, U arg2, V arg3);

public delegate void ICTAction( ICT timer );

public enum ICTType
{
	Idle,
	Loop,
	Once
}

public enum AdsTypes
{
	Chartboost,
	Revmob,
	PlayHeaven
}

/// <summary>
/// Cache lifecycle of an ad: not requested, requested, ready or failed.
/// </summary>
public enum AdsStates
{
	NA,
	SendForCach,
	Cached,
	CacheFailed
}
    
/// <summary>
/// Starts at 1, so the zero default is neither on nor off.
/// </summary>
public enum status
{
    on = 1,
    off
}
