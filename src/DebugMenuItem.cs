/*
 * Shows the text passed to Init on a child UISysFontLabel at Start, and invokes the Init callback
 * from OnClickItem.
 */
using UnityEngine;

public class DebugMenuItem : MonoBehaviour {
  
  private string text;
  
  private System.Action onClickDelegate;
  
  public void Init(string _text, System.Action _onClick) {
    text = _text;
    onClickDelegate = _onClick;
  }

  private void Start() {
    // Init must run before Start for its text to reach the label.
    var label = GetComponentInChildren<UISysFontLabel>();
    if (label != null) {
      label.Text = text;
    }
  }
  
  private void OnClickItem() {
    if (onClickDelegate != null)
      onClickDelegate();
  }
}
