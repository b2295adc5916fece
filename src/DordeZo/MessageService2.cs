/*
 * Shows a UIMessageDialog whose icon is chosen by the public entry points, all of which pass
 * through ShowMessage. When neither onOk nor onCancel is given, the dialog has no buttons and
 * closes itself after AutoCloseDelay seconds. Otherwise it shows both buttons and stays open until
 * one is pressed. Only one auto-close coroutine is tracked, and each new dialog stops the previous
 * one so an old timer cannot close a newer dialog.
 */
using System;
using System.Collections;
using DordeZo;
using UnityEngine;

namespace DordeZo
{
/// <summary>
/// @brief 弹窗
/// </summary>
public class MessageService2 {
	// 如果没有定义onOk 和 onCancel 就显示一个倒数2s关闭的弹窗
	private const int AutoCloseDelay = 2;
	/// <summary>
	/// Handle of the pending auto-close coroutine, or null when none is running.
	/// </summary>
	private static Coroutine autoCloseRoutine;
	
	public static void Success(string title = "", string content = "", Action onOk = null, Action onCancel = null,
		string ok = null, string cancel = null) {
		ShowMessage(MessageDialog.IconType.Success, title, content, onOk, onCancel, ok, cancel);
	}

    public static void Error(string title = "", string content = "", Action onOk = null, Action onCancel = null,
        string ok = null, string cancel = null)
    {
        ShowMessage(MessageDialog.IconType.Fail, title, content, onOk, onCancel,ok,cancel);
    }

    public static void Confirm(string title = "", string content = "", Action onOk = null, Action onCancel = null,
        string ok = null, string cancel = null) {
        ShowMessage(MessageDialog.IconType.Question, title, content, onOk, onCancel, ok, cancel);
    }
    public static void Warning(string title = "", string content = "", Action onOk = null, Action onCancel = null,
        string ok = null, string cancel = null)
    {
        ShowMessage(MessageDialog.IconType.Warning, title, content, onOk, onCancel, ok, cancel);
    }
    private static void ShowMessage(MessageDialog.IconType type, string title, string content, Action onOk, Action onCancel,string ok,string cancel) {
	    bool isShowDouble = false;
	    // Labels fall back to text ids 73 and 74 only when null; empty strings are kept as given.
	    if (ok==null) ok = TextService.TxtById(73);
	    if (cancel==null) cancel = TextService.TxtById(74);
	    // Either callback turns on two-button mode, and then both labels show even if only one
	    // callback was passed.
	    if (onOk != null || onCancel != null) isShowDouble = true;
		// Both button callbacks close the dialog first, then run their action if it is set.
		var data = new MessageDialog.MessageData() {
			icon = type,
			title = title,
			content = content,
			btnLeft = isShowDouble ? ok : null,
			btnRight = isShowDouble ? cancel : null,
			btnLeftCallback = () => {
				close();
				if (onOk != null) onOk();
			},
			btnRightCallback = () => {
				close();
				if (onCancel != null) onCancel();
			}
		};

		TTUIPage.ShowPage<UIMessageDialog>(data);

		// The old timer is stopped before a new one may be started, so at most one is pending.
		if (autoCloseRoutine != null) {
			UnityMainThreadDispatcher.Instance().StopCoroutine(autoCloseRoutine);
			autoCloseRoutine = null;
		}
		if (!isShowDouble) {
			autoCloseRoutine = UnityMainThreadDispatcher.Instance().StartCoroutine(delayClose());
		}
	}

	/// <summary>
	/// After the delay it closes whichever UIMessageDialog is open at that moment.
	/// </summary>
	private static IEnumerator delayClose() {
		yield return new WaitForSeconds(AutoCloseDelay);
		close();
	}

	private static void close() {
		TTUIPage.ClosePage<UIMessageDialog>();
	}
}
}
