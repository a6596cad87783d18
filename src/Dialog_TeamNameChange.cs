using System;
using UnityEngine;

/// <summary>
/// Rename dialog; the callback receives the value captured at the last submit.
/// </summary>
public class Dialog_TeamNameChange : MCView
{
    // テキスト Submit イベント[(string text)]
    public event Action<string> m_didEnd;
    public UISysFontInput SysFontInput;
    string m_name;
    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    public void Init(string titleText, string baseText, Action<string> didEnd = null)
    {
        m_didEnd = didEnd;

        // 名称初期化
        InitInternalButton();
        Buttons["Button1"].target = gameObject;
        Buttons["Button1"].functionName = "DidTapSelect";
        Buttons["CloseButton"].target = gameObject;
        Buttons["CloseButton"].functionName = "DidTapClose";
        SysFontInput.text = baseText;

    }
    public void DidTapClose()
    {
        Destroy(gameObject);
    }
    public void DidTapSelect()
    {
        if(m_didEnd != null)
        {
            // m_name is set only by OnSubmit, so selecting before any submit passes null, not
            // baseText.
            m_didEnd(m_name);
        }
        Destroy(gameObject);
    }
    private void OnSubmit()
    {
        m_name = SysFontInput.text;
    }
}
