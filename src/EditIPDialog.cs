/*
 * Holds an IP text label with OK and Cancel buttons that pass control back to whoever set the
 * callbacks. OK sends the label's current text, and either callback may be left null.
 */
using System;
using UnityEngine;

public class EditIPDialog : MonoBehaviour
{
    ////////////////////////////////////////////////////////////////////////////

    #region 変数
    // IP表示用ラベル
    public UISysFontLabel   label;

    #endregion

    public Action<string>   OnClickOk;
    public Action           OnClickCancel;

    ////////////////////////////////////////////////////////////////////////////
    
    void OnClickButton1()
    {
        if( OnClickOk != null ) OnClickOk( label.Text );
    }
    
    ////////////////////////////////////////////////////////////////////////////
    
    void OnClickButton2()
    {
        if( OnClickCancel != null ) OnClickCancel();
    }
}
