/*
 * Fills the popup with a message, wires its confirm and back buttons to callbacks, and opens it
 * through the base ShowWindow. The text comes either from MSG_content, keyed by the numeric value
 * of a _Msg, or from a raw string. In the editor, OnValidate finds the child controls and uses the
 * presence of CloseButton to decide whether the box has one button or two. In the single-button
 * forms the confirm button always runs PlayBtnSound, which calls the callback stored in abc or
 * else closes the window. Setting canOverturn to false turns every UpdateMSG call into a no-op, so
 * a message already shown stays.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace OceanTreasure
{
    /// <summary>
    /// 黑底圖視窗控制器
    /// </summary>
    public class Msg_behavior_advance : Msg_behavior
    {
        /// <summary>
        /// The values run from 0 to 58 in declaration order and serve as the literal MSG_content
        /// keys. Inserting a member shifts every later value away from its entry.
        /// </summary>
        public enum _Msg
        {
            noneActivate,                 // 0
            RegisterFailed,               // 註冊失敗                      
            RegisterFormatInvalid,        // 帳號必須是6~50個英文或數字組合
            NetworkFailed,                   // 網路連線失敗
            RegisterPassWordWrong,        // 您第二次輸入的密碼不相同,請再輸入一次
            RegisterEmailUsed,            // 此帳號已經使用過                           
            RegisterError_Blank,          // 帳號/密碼欄位不得為空白
            RegisterPassFormatInvalid,    //  請輸入6-50個字母/數字的組合
            ChangePasswordWrong,          // 您第二次輸入的密碼不相同,請再輸入一次
            ChangePasswordSuccess,        // 您的新密碼已更改成功
            ChangePasswordWrongOldPass,   // 您的舊密碼輸入錯誤,請重新輸入
            LoginFailed,                  // 1.請檢查帳號密碼是否正確 2.網路連線失敗
           
            BuySuccess,                   // 購買成功
            BuyFailed,                    // 購買失敗

            PhoneEmpty,                   // 請輸入您的手機號碼

            timeout,                              // 逾時
            InvalidToken,                         // 回到大廳

            // 台服專用 - Begin
            ChangeShopCodeSuccess,          // 更換店家代碼成功

            // 台服專用 - End

            Signed,                         // 已這筆日期已簽到
            ServerError,                    // 服務器有問題，等下在回來

            Datarest,

            RetroactiveTimeOver,            // 已超過可補簽天數


            // 手機轉動玩家端提示 - 寶石不足
            GemNotEnough,

            MoneyNotEnough,                 // 彈出視窗訊息 - 金額不足
            /// Revive
            ReviveColddown,                 // 訊息視窗 - 救濟金冷卻中
            ReviveOverTime,                 // 訊息視窗 - 已超過領取次數
            ReviveOverMoney,                // 訊息視窗 - 當前的金幣過多
            ReviveServerError,              // 訊息視窗 - 服務器錯誤

            /// Weekly Bonus
            WeeklyServerError,              // 訊息視窗 - 服務器錯誤 - Weekly無法領取

            /// Monthly Bonus
            MonthlyServerError,             // 訊息視窗 - 服務器錯誤 - Monthly無法領取

            /// Gift 禮包ErrorCode
            GiftTypeInvalid,
            GiftFirstPackageInvalid,
            GiftMonthlyPackageInvalid,
            GiftBuyFail,
            GiftServerError,
            GiftGetFail,
            GiftNoMapCategory,
            GiftDraw,

            Backpack_TypeInvalid,
            Backpack_ItemIDInvalid,
            Backpack_CantAfford,
            Backpack_CantBuy,
            Backpack_InsufficientVIP,
            Backpack_OverLimit,
            Backpack_Insufficient_qty,
            Backpack_CantSell,
            Backpack_NotHold,
            Backpack_UnableSend,
            Backpack_IllegalSend,
            Backpack_NotSetPassWord,
            Backpack_PassWordFail,
            Backpack_TargetIDFail,
            Backpack_TargetIsSelf,
            Backpack_AmountError,
            Backpack_Send_qty_limit,
            Backpack_TargetMailFull,
            Backpack_ServerError,

            Bonus_No_Enough,

            Marquee_ServerError,
        }

        /// <summary>
        /// Chosen in OnValidate: SimpleMsg when a CloseButton child exists, DoubleMsg when the box
        /// has a BackButton instead.
        /// </summary>
        public enum _MsgBox
        {
            SimpleMsg,
            DoubleMsg
        }

        /// <summary>
        /// Set by OnValidate from the child layout.
        /// </summary>
        public _MsgBox MsgBoxType;
        public Text MSGText;
        public GameObject MSGBtn_Confirm;
        public Text MSGBtn_Confirmtext;
        public Text MSGBtn_Backtext;

        public Image MSGImg;

        public GameObject MSGBtn_Back;
        public _Msg MSGType;

        /// <summary>
        /// Message text per _Msg value, filled by InitMsgDict.
        /// </summary>
        Dictionary<int, string> MSG_content = new Dictionary<int, string>();
        /// <summary>
        /// Button captions per _Msg value in the form "confirm|back", read only by the two-button
        /// UpdateMSG.
        /// </summary>
        Dictionary<int, string> MSGBtn_Word = new Dictionary<int, string>();
        /// <summary>
        /// Holds the single-button confirm callback until PlayBtnSound consumes it; null means the
        /// confirm button just closes the window.
        /// </summary>
        object abc;
        bool m_CanOverturn = true;

        /// <summary>
        /// When false, all three UpdateMSG overloads return at once, while ErrorCode still shows
        /// its text.
        /// </summary>
        public bool canOverturn
        {
            get
            {
                return m_CanOverturn;
            }

            set
            {
                m_CanOverturn = value;
            }
        }

        /// <summary>
        /// Keys match the _Msg values 0..58. It is cleared first, so it can run again.
        /// </summary>
        void InitMsgDict()
        {
            MSG_content.Clear();
            // Keys are added out of numeric order, which the dictionary does not care about, and
            // each key appears once.
            MSG_content.Add(0, "no word");
            MSG_content.Add(1, "注册失败");
            MSG_content.Add(2, "帐号必须是6~50个\n英文或数字组合");
            MSG_content.Add(7, "密码必须是6~50个\n英文或数字组合");
            MSG_content.Add(3, "亲，网络连接失败，请重新登入游戏。(error01)");
            MSG_content.Add(6, "帐号密码栏位不得为空白");
            MSG_content.Add(4, "密码不相同");
            MSG_content.Add(5, "此帐号已经使用过");
            MSG_content.Add(8, "密码不相同");
            MSG_content.Add(9, "更换密码成功");
            MSG_content.Add(10, "您的旧密码输入错误\n请重新输入");
            MSG_content.Add(11, "登入失败，请确认您的帐号密码");
            MSG_content.Add(12, "购买成功");
            MSG_content.Add(13, "付款失败");
            MSG_content.Add(14, "请输入您的手机号码");
            MSG_content.Add(15, "亲，请检查您的网路状态，重新登入游戏。(error03)");
            MSG_content.Add(16, "亲，闲置太久，大厅连结已断开，请重新登入游戏。(error02)");
            MSG_content.Add(17, "各店家使用的代币及彩票不同，切换店家后须以该店家的金币及彩票进行兑换");
            MSG_content.Add(18, "已签过");
            MSG_content.Add(19, "服务器错误");
            MSG_content.Add(20, "资料已更新");
            MSG_content.Add(21, "已超过补签次数限制");
            MSG_content.Add(22, "宝石不足");

            // This entry is a LanguageManager key rather than display text. UpdateMSG passes it to
            // GetStaticString when the type is MoneyNotEnough, whose value is 23.
            MSG_content.Add(23, "SYS_SOCKET_ERROR23");
            MSG_content.Add(24, "救济金冷却中");
            MSG_content.Add(25, "已超过领取次数");
            MSG_content.Add(26, "当前您的金币过多，不能领取救济金!");
            MSG_content.Add(27, "服务器错误 : revive");

            // Weekly
            MSG_content.Add(28, "服务器错误 : weekly");

            // Monthly
            MSG_content.Add(29, "服务器错误 : monthkly");

            // Gift
            MSG_content.Add(30, "Gift : 无效的礼包类别");
            MSG_content.Add(31, "Gift : 首购礼包ID无效");
            MSG_content.Add(32, "Gift : 月卡礼包ID无效");
            MSG_content.Add(33, "Gift : 购买失败");
            MSG_content.Add(34, "Gift : 资料库异常");
            MSG_content.Add(35, "Gift : 领取失败");
            MSG_content.Add(36, "Gift : 无符合项目");
            MSG_content.Add(37, "Gift : 已经领取");

            // Backpack 背包 (BP)
            MSG_content.Add(38, "Backpack: 类别错误");
            MSG_content.Add(39, "Backpack: 道具ID错误");
            MSG_content.Add(40, "所持宝石不足");
            MSG_content.Add(41, "无法购买该道具");
            MSG_content.Add(42, "VIP等级不足");
            MSG_content.Add(43, "物品超过上限");
            MSG_content.Add(44, "道具数量不足");
            MSG_content.Add(45, "无法贩售");
            MSG_content.Add(46, "未持有道具");
            MSG_content.Add(47, "无法赠送");
            MSG_content.Add(48, "不符赠送规定");
            MSG_content.Add(49, "未设定赠送密码");
            MSG_content.Add(50, "赠送密码错误");
            MSG_content.Add(51, "接收者不存在");
            MSG_content.Add(52, "接收者不可设定为自己");
            MSG_content.Add(53, "数量错误");
            MSG_content.Add(54, "赠送数量超过限制");
            MSG_content.Add(55, "接收者信箱已满");
            MSG_content.Add(56, "Backpack: 资料库异常");
            MSG_content.Add(57, "余额不足");

            // Marquee (MQ)
            MSG_content.Add(58, "Marquee: 资料库异常");
        }

        /// <summary>
        /// Editor callback that runs when the component is loaded or edited and binds the child
        /// controls by name. A missing Text, ConfirmButton or Image child throws here.
        /// </summary>
        void OnValidate()
        {
            msgWindow = gameObject;
            MSGText = gameObject.transform.FindChild("Text").GetComponent<Text>();
            MSGBtn_Confirm = gameObject.transform.FindChild("ConfirmButton").gameObject;
            MSGBtn_Confirmtext = MSGBtn_Confirm.transform.FindChild("Text").GetComponent<Text>();
            MSGImg = gameObject.transform.FindChild("Image").GetComponent<Image>();
            InitMsgDict();
            // FindChild returns null when CloseButton is absent, so .gameObject throws and the
            // catch switches to BackButton and DoubleMsg. If BackButton is also absent, the catch
            // itself throws.
            try
            {

                MSGBtn_Back = gameObject.transform.FindChild("CloseButton").gameObject;
                MsgBoxType = _MsgBox.SimpleMsg;
            }
            catch (Exception e)
            {

                MSGBtn_Back = gameObject.transform.FindChild("BackButton").gameObject;
                MsgBoxType = _MsgBox.DoubleMsg;
                MSGBtn_Backtext = MSGBtn_Back.transform.FindChild("Text").GetComponent<Text>();
            }



        }

        /// <summary>
        /// Confirm handler for the single-button forms and for ErrorCode called without a callback.
        /// </summary>
        public void PlayBtnSound(GameObject btn = null)
        {
        
            if (abc == null)
            {
                CloseWindow();
            }
            else
            {
                EventListener.VoidDelegate fuck = (EventListener.VoidDelegate)abc;
                // abc is cleared before the call, so the callback runs once and any UpdateMSG it
                // calls can store a new callback without losing it. This branch does not close the
                // window, so the callback must close it if needed.
                abc = null;
                fuck(btn);
            }
        }

        /// <summary>
        /// 單個按鈕
        /// </summary>
        public void UpdateMSG(_Msg type,
                              EventListener.VoidDelegate AfterFunc = null,
                              EventListener.VoidDelegate CloseFunc = null,
                              bool istexture = false,
                              bool isclose = false)
        {
            // A blocked call changes nothing, neither the text nor the handlers.
            if (!m_CanOverturn)
            {
                return;
           }
            // OnValidate fills the table only in the editor, so in a player the first call fills
            // it here.
            if (MSG_content.Count == 0)
            {
                InitMsgDict();
            }
            // Both branches route the confirm button through PlayBtnSound and differ only in what
            // abc holds. A call without AfterFunc therefore also drops any callback left from an
            // earlier message.
            if (AfterFunc != null)
            {
                abc = AfterFunc;
                EventListener.Get(MSGBtn_Confirm).onClick = new EventListener.VoidDelegate(PlayBtnSound);
            }
            else
            {
                abc = null;
                EventListener.Get(MSGBtn_Confirm).onClick = new EventListener.VoidDelegate(PlayBtnSound);
            }

            if (CloseFunc != null)
            {
                EventListener.Get(MSGBtn_Back).onClick = CloseFunc;
            }
            else
            {
                EventListener.Get(MSGBtn_Back).onClick = CloseWindow;
            }

            MSGBtn_Back.SetActive(isclose);

            MSGType = type;

            MSGImg.enabled = istexture;
            if (MSGType == _Msg.MoneyNotEnough)
            {
                // Example: MoneyNotEnough is 23, so the entry read is the LanguageManager key
                // stored at 23, and the text shown is what GetStaticString returns for it. Every
                // other type shows its table text as it is. Each defined _Msg has an entry, so the
                // lookup does not miss.
                MSGText.text = LanguageManager.Instance.GetStaticString(MSG_content[(int)MSGType]);
            }
            else
            {
                MSGText.text = MSG_content[(int)MSGType];
            }
            
            ShowWindow();
            Debug.Log("SingleMsg");
        }

        /// <summary>
        /// 兩個按鈕
        /// </summary>
        public void UpdateMSG(EventListener.VoidDelegate YesFunc,
                              _Msg type,
                              EventListener.VoidDelegate NoFunc = null,
                              bool istexture = false,
                              bool forceClose = false)
        {
            if (!m_CanOverturn)
            {
                return;
            }
            if (MSG_content.Count == 0)
            {
                InitMsgDict();
            }
            // YesFunc is bound directly, so unlike the single-button forms the confirm button
            // neither uses abc nor closes the window by itself.
            EventListener.Get(MSGBtn_Confirm).onClick = YesFunc;
            if (NoFunc == null)
            {
                EventListener.Get(MSGBtn_Back).onClick = CloseWindow;
            }
            else
            {
                EventListener.Get(MSGBtn_Back).onClick = NoFunc;
            }

			// forceClose rebinds the handlers, then closes the window without changing the text or
			// captions.
			if(forceClose) {
				CloseWindow();
				return;
			}

            MSGType = type;

            MSGImg.enabled = istexture;
            if (MSGType == _Msg.MoneyNotEnough)
            {
                MSGText.text = LanguageManager.Instance.GetStaticString(MSG_content[(int)MSGType]);
            }
            else
            {
                MSGText.text = MSG_content[(int)MSGType];
            }
            

            MSGBtn_Back.SetActive(true);

            // Needs a MSGBtn_Word entry for the type that holds a '|'. For example, "A|B" puts A
            // on confirm and B on back; without such an entry the lookup or strs[1] throws.
            // MSGBtn_Backtext is found only in OnValidate's DoubleMsg branch.
            string[] strs = MSGBtn_Word[(int)MSGType].Split('|');
            MSGBtn_Confirmtext.text = strs[0];
            MSGBtn_Backtext.text = strs[1];

            ShowWindow();
            Debug.Log("DoubleMsg");
        }

        /// <summary>
        /// 單個按鈕
        /// </summary>
        public void UpdateMSG(string msg,
                              EventListener.VoidDelegate AfterFunc = null,
                              EventListener.VoidDelegate CloseFunc = null,
                              bool istexture = false,
                              bool isclose = false)
        {
            if (!m_CanOverturn)
            {
                return;
           }
            // Same wiring as the _Msg form, but the text is shown as given and the table is not
            // consulted.
            if (AfterFunc != null)
            {
                abc = AfterFunc;
                EventListener.Get(MSGBtn_Confirm).onClick = PlayBtnSound;
            }
            else
            {
                abc = null;
                EventListener.Get(MSGBtn_Confirm).onClick = PlayBtnSound;
            }

            if (CloseFunc != null)
            {
                EventListener.Get(MSGBtn_Back).onClick = CloseFunc;
            }
            else
            {
                EventListener.Get(MSGBtn_Back).onClick = CloseWindow;
            }

            MSGBtn_Back.SetActive(isclose);

            MSGImg.enabled = istexture;
            MSGText.text = msg;

            ShowWindow();
            Debug.Log("SingleMsg");
        }

        /// <summary>
        /// The confirm button runs funcs when given; otherwise it closes the window.
        /// </summary>
        public void ErrorCode(string errors, EventListener.VoidDelegate funcs = null)
        {
            // There is no canOverturn check here, and the back button and image keep whatever
            // state the previous call left.
            if (funcs != null)
            {
                // funcs replaces PlayBtnSound, so the window stays open unless funcs closes it.
                EventListener.Get(MSGBtn_Confirm).onClick = funcs;
            }
            else
            {
                abc = null;
                EventListener.Get(MSGBtn_Confirm).onClick = PlayBtnSound;
            }
            Debug.LogError(errors);
            MSGText.text = errors;
            ShowWindow();
        }
    }
}
