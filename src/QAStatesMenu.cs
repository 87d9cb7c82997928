/*
 * Internal enum naming the two pages a QA menu can switch between.
 */
using UnityEngine;

internal enum QAStatesMenu
{
    MainPage,
    AnaylaticsConsole

}
