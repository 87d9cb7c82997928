/*
 * The central UI controller: a scene-wide singleton that gathers every UIState beneath it into one
 * MonoStateMachine and drives it each frame. Other code switches screens through changeState and
 * changeToPreviousState, and the manager keeps typed references to four states found at startup.
 * Popups open by filling popupMsg with a PopupMessageModel and then entering PopupUIState without
 * ending the current state. The manager also decides after a death whether to end the game or show
 * the continue menu, and starts or stops the activity indicator state directly. PopupMessageModel
 * holds popup text and callbacks, and keeps its defaults whenever a null or empty string is
 * assigned.
 */
using UnityEngine;
using System;

namespace Lanbenex
{
    /// <summary>
    /// UI管理器。
    /// 管理各种UI界面，实现界面间的跳转。
    /// </summary>
    public class UIManager : MonoBehaviour
    {
        #region Singleton
        static private UIManager instance = null;
        static public UIManager Instance
        {
            get
            {
                // Falls back to a scene search, so callers that reach Instance before Awake still
                // get the manager, or null if none exists.
                if (instance == null && FindObjectOfType(typeof(UIManager)) as UIManager != null)
                {
                    instance = FindObjectOfType(typeof(UIManager)) as UIManager;
                }
                return instance;
            }
        }
        #endregion

        #region Private members
        /// <summary>
        /// Created in Awake from the first UIState found. Update and every UI function here rely on
        /// Awake having found at least one state.
        /// </summary>
        private MonoStateMachine<UIManager> _machine; // 状态机器对象

        private bool tutorialReactivated; //flag set when store is opened from the tutorial menu,
                                          //indicating that the player should be shown step 16b third part
                                          //of the tutorial after he returns from store view.
        #endregion

        #region Public properties
        public PopupMessageModel popupMsg { get; private set; }
        public GameHudUIState hudUIState { get; private set; }
        public TutorialHudUIState tutorialUIState { get; private set; }
        public StoreUIState storeUIState { get; private set; }
        public ActivityIndicatorUIState aiUIState { get; private set; }
        public bool TutorialReactivated { get { return tutorialReactivated; } set { tutorialReactivated = value; } }

        /// <summary>
        /// 当前状态
        /// </summary>
        public UIState currentState
        {
            get { return _machine.currentState as UIState; }
        }
        #endregion

        #region MonoBehaviour functions
        void Awake()
        {
            // 单例模式
            if (instance == null)
            {
                instance = this;
            }
            else if (instance != this)
            {
                // Removes only this duplicate component, not its GameObject. It returns before
                // registering states, so the first manager alone owns the state machine.
                Destroy(this);
                return;
            }

			// Passing true includes inactive children, so hidden screens are registered too.
			UIState[] states = GetComponentsInChildren<UIState>(true);
			
			for (int i = 0; i < states.Length; i++)
			{
				if(_machine == null)
				{
					// The first state found becomes the machine's starting state, and the rest are
					// added after it in the order GetComponentsInChildren returns them.
					_machine = new MonoStateMachine<UIManager>(this, states[i]);
				}
				else
				{
					_machine.addState(states[i]);
				}

                //讨厌if-else的写法！
                if (states[i] is GameHudUIState)
                {
                    // If several states of one type exist, the last one found is the one cached.
                    hudUIState = states[i] as GameHudUIState;
                }
                else if (states[i] is TutorialHudUIState)
                {
                    tutorialUIState = states[i] as TutorialHudUIState;
                }
                else if (states[i] is StoreUIState)
                {
                    storeUIState = states[i] as StoreUIState;
                }
                else if (states[i] is ActivityIndicatorUIState)
                {
                    aiUIState = states[i] as ActivityIndicatorUIState;
                }
			}
        }

		// Use this for initialization
		void Start ()
        {
            // Assumes at least one UIRoot is registered in UIRoot.list by the time Start runs.
            Debug.Log("UIRoot AHeat is" + UIRoot.list[0].activeHeight);
		}

		// Update is called once per frame
		void Update ()
        {
            // All state updates flow from here, using the frame's delta time.
            _machine.update(Time.deltaTime);
		}
        #endregion

        #region UI functions
        /// <summary>
        /// 切换到之前状态。
        /// </summary>
        public void changeToPreviousState()
        {
            _machine.changeToPreviousState();
        }

        /// <summary>
        /// 切换到指定状态。
        /// </summary>
        /// <param name="endPrevious">是否结束当前状态。</param>
        public void changeState<T>(bool endPrevious) where T : UIState
        {
            _machine.changeState<T>(endPrevious);            
        }

        /// <summary>
        /// 切换到指定状态，并结束当前状态。
        /// </summary>
        public void changeState<T>() where T : UIState
        {
            changeState<T>(true);
        }

        /// <summary>
        /// 显示警告提示框。
        /// </summary>
        /// <param name="content">提示内容。</param>
        public void ShowAlert(string content)
        {
            // The null title and label leave the model's defaults, which gives a "Warning" title
            // and an "OK" button.
            ShowAlert(null, content, null, null);
        }

        /// <summary>
        /// 显示警告提示框。
        /// </summary>
        /// <param name="content">提示内容。</param>
        /// <param name="ok">按钮上显示的文字。</param>
        /// <param name="onOk">按钮的回调方法。</param>
        public void ShowAlert(string title, string content, string ok, Action onOk) 
        {
            popupMsg = new PopupMessageModel()
            {
                Type = PopupType.Alert,
                Title = title,
                Content = content,
                OkLabel = ok,
                OnOkButtonClicked = onOk
            };

            // popupMsg is assigned before the state change, so code reacting to PopupUIState being
            // entered sees the new model. Passing false as endPrevious keeps the screen underneath
            // from being ended.
            changeState<PopupUIState>(false);

            // A full garbage collection is forced each time a popup opens.
            System.GC.Collect();
        }

        /// <summary>
        /// 显示确认提示框。
        /// </summary>
        /// <param name="title">标题</param>
        /// <param name="content">提示内容。</param>
        /// <param name="yes">确认按钮上显示的文字。</param>
        /// <param name="no">否定按钮上显示的文字。</param>
        /// <param name="onYes">确认按钮的回调方法。</param>
        /// <param name="onNo">否定按钮的回调方法。</param>
        public void ShowConform(string title, string content, string yes, string no, Action onYes, Action onNo)
        {
            // Conform popups carry two labelled buttons, and any null callback is stored as given.
            popupMsg = new PopupMessageModel()
            {
                Type = PopupType.Conform,
                Title = title,
                Content = content,
                YesLabel = yes,
                NoLabel = no,
                OnYesButtonClicked = onYes,
                OnNoButtonClicked = onNo
            };

            changeState<PopupUIState>(false);
            
            //Enhanced GC - for more memory gain.
            System.GC.Collect();
        }

        /// <summary>
        /// 显示简单提示框。
        /// </summary>
        /// <param name="title">标题</param>
        /// <param name="content">提示内容。</param>
        /// <param name="ok">按钮上显示的文字。</param>
        /// <param name="onOk">按钮的回调方法。</param>
        /// <param name="onClose">关闭按钮的回调方法。</param>
        public void ShowOKClose(string title, string content, string ok, Action onOk, Action onClose)
        {
            // OKClose popups use OkLabel plus a separate close callback, and leave the Yes and No
            // labels at their defaults.
            popupMsg = new PopupMessageModel()
            {
                Type = PopupType.OKClose,
                Title = title,
                Content = content,
                OkLabel = ok,
                OnOkButtonClicked = onOk,
                OnCloseButtonClicked = onClose
            };

            changeState<PopupUIState>(false);

            System.GC.Collect();
        }

        /// <summary>
        /// 显示简单提示框。
        /// </summary>
        /// <param name="title">标题</param>
        /// <param name="content">提示内容。</param>
        /// <param name="yes">确认按钮上显示的文字。</param>
        /// <param name="no">否定按钮上显示的文字。</param>
        /// <param name="onYes">确认按钮的回调方法。</param>
        /// <param name="onNo">否定按钮的回调方法。</param>
        /// <param name="onClose">关闭按钮的回调方法。</param>
        public void ShowYesNoClose(string title, string content, string yes, string no, Action onYes, Action onNo, Action onClose)
        {
            popupMsg = new PopupMessageModel()
            {
                Type = PopupType.YesNoClose,
                Title = title,
                Content = content,
                YesLabel = yes,
                NoLabel = no,
                OnYesButtonClicked = onYes,
                OnNoButtonClicked = onNo,
                OnCloseButtonClicked = onClose
            };

            changeState<PopupUIState>(false);
            //Enhanced GC - for more memory gain.
            System.GC.Collect();
        }

        public void Initialize()
        {
            // Re-applies the character that is already saved in DataManager.
            DataManager.Instance.SwitchCharacter(DataManager.Instance.currentCharacter);
        }

        public void OutOfMoneyPopup()
        {
            // Only Yes has a handler, which opens the store without ending the current state. No
            // passes null.
            ShowConform(string.Empty, "GetMoreCoins", "Yes", "No", 
                    delegate () {
                        changeState<StoreUIState>(false);
                    },
                    null);
        }

        public void AfterDeathMenuShowLogic()
        {
			// Uses the same threshold as ContinueUIState.begin: deaths below 3 end the game
			// directly, and from 3 on the continue menu is entered, ending the current state.
			if (DataManager.Instance.DeathCounter < 3)
			{
                Debug.Log("****EndGame*****");
                GameManager.Instance.EndGame();
			}
			else
			{
                Debug.Log("****ContinueMenu*****");
                changeState<ContinueUIState>();
			}
        }

        public void ShowActivityIndicator()
        {
            // Calls begin directly instead of changing the machine's state, so the current state
            // is not switched here. The isActived check keeps the spinner from being started
            // twice.
            if (aiUIState && !aiUIState.isActived)
            {
                aiUIState.begin();
            }
        }

        public void HideActivityIndicator()
        {
            // Ends the indicator only if it is active, mirroring ShowActivityIndicator.
            if (aiUIState.isActived)
            {
                aiUIState.end();
            }
        }
        #endregion
    }

    /// <summary>
    /// 信件提示页面数据模型。
    /// </summary>
    public class PopupMessageModel
    {
        /// <summary>
        /// These defaults are used for any text that is left null or empty.
        /// </summary>
        private string title = "Warning";
        private string content = string.Empty;
        private string yesLabel = "Yes";
        private string noLabel = "No";
        private string okLabel = "OK";
        //Настройка обратных вызовов для кнопок
        private Action onYesButtonClicked;
        private Action onNoButtonClicked;
        private Action onOkButtonClicked;
        private Action onCloseButtonClicked;
        //Тип окна
        private PopupType type;
        //Аксессуары
        //Заголовок окна
        public string Title
        {
            get { return title; }
            // Null or empty values are ignored, so the default above is kept. The same rule holds
            // for every text property below.
            set { if (!string.IsNullOrEmpty(value)) title = value; }
        }
        //Задать текст
        public string Content
        {
            get { return content; }
            set { if (!string.IsNullOrEmpty(value)) content = value; }
        }
        //Надпись на кнопке Да
        public string YesLabel
        {
            get { return yesLabel; }
            set { if (!string.IsNullOrEmpty(value)) yesLabel = value; }
        }
        //Надпись на кнопке Нет
        public string NoLabel
        {
            get { return noLabel; }
            set { if (!string.IsNullOrEmpty(value)) noLabel = value; }
        }
        //Надпись на кнопке ОК
        public string OkLabel
        {
            get { return okLabel; }
            set { if (!string.IsNullOrEmpty(value)) okLabel = value; }
        }
        //Кнопка Да обратного вызова
        public Action OnYesButtonClicked
        {
            // The callbacks and Type have no such guard, so null is stored as given.
            get { return onYesButtonClicked; }
            set { onYesButtonClicked = value; }
        }
        //Кнопка Нет обратного вызова
        public Action OnNoButtonClicked
        {
            get { return onNoButtonClicked; }
            set { onNoButtonClicked = value; }
        }
        //Кнопка ОК обратного вызова
        public Action OnOkButtonClicked
        {
            get { return onOkButtonClicked; }
            set { onOkButtonClicked = value; }
        }
        //Кнопка Закрыть обратного вызова
        public Action OnCloseButtonClicked
        {
            get { return onCloseButtonClicked; }
            set { onCloseButtonClicked = value; }
        }
        //Настройка типа окна
        public PopupType Type
        {
            get { return type; }
            set { type = value; }
        }
    }
}
