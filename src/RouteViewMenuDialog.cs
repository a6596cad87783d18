/*
 * Holds a number label, an on/off toggle, and OK and Cancel buttons that call back to the owner.
 * OK converts the label to an int before passing it on.
 */
using System;
using UnityEngine;

public class RouteViewMenuDialog : MonoBehaviour
{
    ////////////////////////////////////////////////////////////////////////////

    #region 変数
    // 数値表示用ラベル
    public UISysFontLabel   labelNum;
    // ON/OFF切り替えトグル
    public UIToggle         toggleOnOff;

    #endregion

    public Action<int>  OnClickReq;
    public Action       OnClickCancel;

    ////////////////////////////////////////////////////////////////////////////
    // OKボタンを押した

    void OnClickButton1()
    {
        // An empty label gives 0, and a label that cannot be parsed also gives 0 because TryParse
        // sets num to 0 when it fails. For example "12" sends 12 and "x" sends 0.
        int num = 0;
        if( string.IsNullOrEmpty( labelNum.Text ) == false ){
            int.TryParse( labelNum.Text, out num );
        }
        if( OnClickReq != null ) OnClickReq( num );
    }
    
    ////////////////////////////////////////////////////////////////////////////

    void OnClickButton2()
    {
        // The toggle is not read here. The owner reads it in its own Cancel handler.
        if( OnClickCancel != null ) OnClickCancel();
    }
}
