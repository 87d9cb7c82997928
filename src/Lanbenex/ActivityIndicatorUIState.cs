/*
 * A UI state that wraps the device's native activity spinner. Awake picks the large Android style,
 * begin starts the spinner after the base setup, and end stops it after the base teardown, while
 * update and reason only defer to UIState.
 */
using UnityEngine;

namespace Lanbenex {
	/// <summary>
	/// 加载圈圈界面。
	/// </summary>
	public class ActivityIndicatorUIState : UIState {

        private void Awake()
        {
            base.Awake();

            // 原生方法设置加载圈圈的样式
            Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
        }

        public override void update(float deltaTime)
        {
            base.update(deltaTime);
        }

        public override void begin()
        {
            base.begin();
            // 原生方法开始
            Handheld.StartActivityIndicator();
        }

        public override void end()
        {
            base.end();
            // 原生方法结束
            Handheld.StopActivityIndicator();
        }

        public override void reason()
        {
            base.reason();
        }
	}
}
