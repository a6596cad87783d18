using System;
using UnityEngine;

/// <summary>
/// Rename dialog; the callback receives the input's current value when confirmed.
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
        OnSubmit();
        if(m_didEnd != null)
        {
            // m_name holds the current input text, captured just above.
            m_didEnd(m_name);
        }
        Destroy(gameObject);
    }
    private void OnSubmit()
    {
        m_name = SysFontInput.text;
    }
}
