/*
 * Sets isEnabled on every UIButton component attached to the given GameObject.
 */
using UnityEngine;

public static class NGUIUtils {
    //归类　UIButton　方法
    public static void NGUIButton_EnOrDis(this GameObject button, bool b)
    {
        UIButton[] uib = button.GetComponents<UIButton>();
        foreach (UIButton item in uib)
        {
            item.isEnabled = b;
        }
    }

}
