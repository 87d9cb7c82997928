using UnityEngine;

// Tween the object's position randomly within a range

[AddComponentMenu("NGUI/Tween/Position")]
public class TweenPositionWithRange : UITweener {
    public Vector3[]	fromOptions;			// Used instead of the from value when set
    public Vector3		toMin;
    public Vector3		toMax;

    Vector3 _from;
    Vector3 _to;
    bool	toAssigned;
	
    public Vector3 from
    {
        get
        {
            // With or without fromOptions the start reads as the value last assigned or picked by SetFrom.
            if (fromOptions == null || fromOptions.Length == 0)
                return _from;
            return _from;
        }
        set { _from = value; }
    }

    public Vector3 to
    {
        get
        {
            // Unless a target was assigned, a random one is picked on the first read and then reused,
            // so it stays fixed for every later frame.
            if(!toAssigned)
            {
                _to = new Vector3(Random.Range(toMin.x, toMax.x), Random.Range(toMin.y, toMax.y),
                                  Random.Range(toMin.z, toMax.z));
                toAssigned = true;
            }
            return _to;
        }
        set { _to = value; toAssigned = true; }
    }
	
	Transform mTrans;

	/// <summary>
	/// Cache the transform.
	/// </summary>

	public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }

    /// <summary>
    /// Tween's current value.
    /// </summary>

    public Vector3 position { get { return cachedTransform.localPosition; } set { cachedTransform.localPosition = value; } }


    /// <summary>
    /// Interpolate and update the position.
    /// </summary>

    override protected void OnUpdate(float factor, bool isFinished)
    {
        // At factor 0.25, from (0,0,0) and to (10,0,0) give (2.5,0,0).
        cachedTransform.localPosition = from * (1f - factor) + to * factor;
    }

    /// <summary>
	/// Start the tween.
	/// </summary>

	static public TweenPositionWithRange Begin (GameObject go, float duration, Vector3 pos)
	{
		TweenPositionWithRange comp = Begin<TweenPositionWithRange>(go, duration);
		comp.from = comp.position;
		comp.to = pos;
		return comp;
	}

	/// <summary>
	/// The index must lie within fromOptions.
	/// </summary>
	public void SetFrom(int index) {
		_from = fromOptions[index];
	}
}
