/*
 * Holds shared UI assets and picks a font for a string by its first character: a Unicode
 * OtherLetter character, such as a CJK ideograph, selects chineseFont, and anything else selects
 * englishFont.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class CommonResources : SingletonScriptableObject<CommonResources>
{
  [Header("UI")]
  public GameObject dialogBubblePrefab;
  [Header("UI/Fonts")]
  public Font englishFont;
  public Font chineseFont;

  public static bool IsChinese(string text)
  {
    if (string.IsNullOrEmpty(text))
    {
      return false;
    }
    // Mixed text goes by its first character only, so "Hi 你好" gets the English font.
    var category = char.GetUnicodeCategory(text[0]);
    return category == UnicodeCategory.OtherLetter;
  }

  public Font GetFontForString(string str)
  {
    if (string.IsNullOrEmpty(str))
    {
      return this.englishFont;
    }
    else
    {
      if (!IsChinese(str))
      {
        return this.englishFont;
      }
      else
      {
        return this.chineseFont;
      }
    }
  }
}
