/*
 * Holds references to an HP bar sprite and two labels.
 */
using UnityEngine;

public class MapEnemyInfo : MonoBehaviour
{
   public UISprite    spriteHpBar = null;
   public UISysFontLabel labelText = null;
   public UILabel labelTime = null;
}
