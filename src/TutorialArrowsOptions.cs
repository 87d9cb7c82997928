/*
 * Arrow kinds a tutorial can show, numbered from zero in declaration order.
 */
using UnityEngine;

public enum TutorialArrowsOptions
{
	RightArrow=0,
	LeftArrow,
	FrontArrow,
	BackArrow,
	BonusMeterArrow
}
