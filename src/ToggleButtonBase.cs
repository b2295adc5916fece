/*
 * Base toggle: Awake applies the initial on value through UpdateState, then adds a PointerClick
 * entry on the first child Button that flips on and calls SetOn, which refreshes the visuals and
 * then raises OnClick.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ToggleButtonBase : MonoBehaviour
{
    public bool on;
    public Action<bool> OnClick;
    public bool isTab  = false;     // 为tab页的软件盘切换按钮
    public bool isEnable = true;    // 是否可点击

    void Awake()
    {
        InitState(on);
        // 仅对按键了就改变本身状态的按钮使用，tab的切换暂时不响应
        Button btn = GetComponentInChildren<Button>();
        addEventTrigger(btn.gameObject, () => {
            on = !on;
            SetOn(on);
        });
    }

    /// <summary>
    /// 按钮就不算程序触发
    /// </summary>
    public void SetOn(bool _on, bool execClick = true)
    {
        on = _on;
        OnClickChange(on);
        // Passing execClick false updates the visuals without raising OnClick, for state set by
        // code.
        if (execClick && OnClick != null)
        {
            OnClick(on);
        }
    }

    protected virtual void InitState(bool on) 
    {
        UpdateState(on);
    }

    protected virtual void OnClickChange(bool on) 
    {
        UpdateState(on);
    }

    protected virtual void UpdateState(bool on) 
    {
        
    }

    private void addEventTrigger(GameObject obj, Action onClick) 
    {
        EventTrigger evtRg = obj.GetComponent<EventTrigger>();
        if (evtRg == null) 
        {
            evtRg = obj.AddComponent<EventTrigger>();
        }
        EventTrigger.Entry clickEvt = new EventTrigger.Entry();
        clickEvt.eventID = EventTriggerType.PointerClick;
        clickEvt.callback = new EventTrigger.TriggerEvent();
        clickEvt.callback.AddListener((eventData) => {
            if (!isEnable) return;
            // A tab button that is already on ignores clicks, so it can't be switched off by
            // tapping it again.
            if (isTab && on) return;
            onClick();
        });
        // Each call appends an entry, reusing an existing EventTrigger.
        evtRg.triggers.Add(clickEvt);
    }
}
