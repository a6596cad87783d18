/*
 * Sets up an orthographic camera that draws before every other camera, renders no layers and only
 * clears the screen to black.
 */
using UnityEngine;

/// <summary>
/// 後ろ。画面背景の黒を表示する
/// </summary>
[RequireComponent(typeof(Camera))]
public class BackCamera : MonoBehaviour {
    void Awake() {
        camera.orthographic = true;
        camera.orthographicSize = Screen.height / 2;
        camera.depth = float.MinValue;
        camera.clearFlags = CameraClearFlags.SolidColor;
        camera.backgroundColor = Color.black;
        camera.cullingMask = 0;

        transform.localPosition = Vector3.zero;
    }
}
