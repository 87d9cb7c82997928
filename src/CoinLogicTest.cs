using UnityEngine;

public class CoinLogicTest : MonoBehaviour {
	private int value;
	private int coinAnalyicsMinValue = 0;
	private int coinAnalyicsMaxValue;
	private float PowerVal = 0;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Buckets value by its leading digit. Example: 3456 has 4 digits, so PowerVal is 1000, giving
	/// the bucket 3001 to 4000; values up to 100 map to 0 to 100.
	/// </summary>
	void CalculateCoinBucket()
	{
		if (value <= 100)
		{
			coinAnalyicsMinValue = 0;
			coinAnalyicsMaxValue = 100;
		}
		else
		{
			// Digit count comes from ToString, so a negative value counts its minus sign and gives
			// a wrong power.
			PowerVal = Mathf.Pow(10.0f, ((value - 1).ToString().Length - 1));
			coinAnalyicsMinValue = (int)((value - 1) / PowerVal);
			coinAnalyicsMaxValue = coinAnalyicsMinValue + 1;
			
			coinAnalyicsMinValue = ((int)PowerVal) * coinAnalyicsMinValue;
			coinAnalyicsMaxValue = ((int)PowerVal) * coinAnalyicsMaxValue;
			
			//Assuring the value never exists the bucket because of multiplication
			coinAnalyicsMinValue = coinAnalyicsMinValue + 1;
		}
	}
}
