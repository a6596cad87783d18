/*
 * Holds inspector references for a tank timer, a count label and a progress slider.
 */
using UnityEngine;

public class TankStatusView : MonoBehaviour
{
    public UILabel labelTimer = null;
    public UILabel labelTankNum = null;
    public UISlider sliderProgress = null;
}
