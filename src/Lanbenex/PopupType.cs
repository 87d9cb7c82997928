/*
 * Declares a four-value enum of popup kinds in the Lanbenex namespace.
 */
namespace Lanbenex
{
using UnityEngine;

public enum PopupType
{
	Alert,
	Conform,
	OKClose,
	YesNoClose
}
}
