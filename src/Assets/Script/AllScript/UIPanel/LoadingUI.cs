/*
 * Full-screen loading overlay drawn at depth Panel_Loading. The overlay records a LoadingTypeE
 * when shown, and a close request with a different type is ignored unless it is em_Type_Force.
 * ShowLoading with a positive delay starts a timer that closes with the same type, replacing any
 * timer already running. IsLoading only reports whether the panel object is active.
 */
using Defines;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum LoadingTypeE
{
    em_Type_Common = 0,		// 普通
    em_Type_Main,			// 主游戏
    em_Type_Main_Exit,		// 主游戏退出
    em_Type_Exchange,		// 兑换
    em_Type_Fishing,		// 用于钓鱼
    em_Type_Force,			// 强制关闭
    em_Type_Login,			// 登录
    em_Type_UserInfo,		// 修改个人信息
    em_Type_Shop,			// 商城
    em_Type_Mail,			// 邮件
    em_Type_Item,			// 道具
    em_Type_Rank,			// 排行榜
    em_Type_Fortune,		// 银行
    em_Type_Scenery,		// 场景切换
    em_Type_GuideDialogUI,	// 新手引导
    em_Type_IosBuy,			// iOS支付
}
public class LoadingUI : UIBase
{
	#region 字段属性
		#region 实例化对象
        private static LoadingUI _instance = null;
        public static LoadingUI Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = Singleton<UIMgr>.Instance.GetPanelComponent("LoadingUI") as LoadingUI;
                }
                return _instance;
            }
        }
		#endregion
	#endregion

	#region 变量区
        private LoadingTypeE _loadingType;
        private Coroutine _outCloseIE;
	#endregion

	#region UIBase
        protected override void V_Init()
        {
            base.V_Init();
            _loadingType = LoadingTypeE.em_Type_Common;
            transform.GetComponent<UIPanel>().depth = Def_Panel_Depth.Panel_Loading;
        }

        public bool IsLoading
        {
            get
            {
                return gameObject.activeSelf;
            }
        }

        /// <summary>
        /// The type is replaced on every call, even while already showing. So after ShowLoading(5f,
        /// em_Type_Common), a CloseLoading(em_Type_Main) does nothing.
        /// </summary>
        public void ShowLoading(float delaySec = 0, LoadingTypeE loadingType = LoadingTypeE.em_Type_Common)
        {
            gameObject.SetActive(true);
            if (delaySec > 0)
            {
                // Only one auto-close timer runs at a time; a new show restarts the countdown.
                if (_outCloseIE != null)
                {
                    StopCoroutine(_outCloseIE);
                }
                _outCloseIE = StartCoroutine(LoadingTipOutEnumerator(delaySec, loadingType));
            }

            if (_loadingType != loadingType)
            {
                _loadingType = loadingType;
            }
        }

        public void CloseLoading(LoadingTypeE loadingType = LoadingTypeE.em_Type_Common)
        {
            // Mismatched types are ignored so that one feature cannot close another feature's
            // overlay; em_Type_Force closes regardless.
            if (_loadingType != loadingType && loadingType != LoadingTypeE.em_Type_Force)
            {
                return;
            }

            gameObject.SetActive(false);
            // Closing also cancels any pending auto-close so that it cannot fire later.
            if (_outCloseIE != null)
            {
                StopCoroutine(_outCloseIE);
                _outCloseIE = null;
            }
        }

        /// <summary>
        /// Waits the given seconds, then closes using the type the overlay was opened with.
        /// </summary>
        IEnumerator LoadingTipOutEnumerator(float delaySec, LoadingTypeE loadingType)
        {
            yield return new WaitForSeconds(delaySec);

            CloseLoading(loadingType);
        }
	#endregion
}
