/*
 * Declares a delegate type that receives a single Texture2D.
 */
using UnityEngine;

public delegate void FASRICallback( Texture2D texture );
