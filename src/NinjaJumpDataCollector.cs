/*
 * Static stubs for a list of positions: writing does nothing and reading returns null.
 */
using UnityEngine;

using System.Collections;

public static class NinjaJumpDataCollector 
{		
	private static string fileName = "MyFile.txt";
	
	public static void WritePositions(ArrayList positions)
	{                
	}
	
	public static ArrayList ReadPositions()
	{     
		return null;
	}

};	// end of class NinjaJumpDataCollector
