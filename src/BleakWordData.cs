/*
 * Lazily loads a banned-word list from the Data/BleakWord text resource on the first GetInstance
 * call; IsIllegal then reports whether a string contains any listed word.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
/// <summary>
/// 非法字符
/// </summary>
public class BleakWordData:MonoBehaviour
{
    private static BleakWordData instance;

    private List<string> nameList;
    private BleakWordData()
    {
        nameList = new List<string>();

        TextAsset resText = Resources.Load("Data/BleakWord", typeof(TextAsset)) as TextAsset;
        // Splitting on CR handles CRLF text; if no CR is found, the text is treated as LF-only and
        // split on '\n' instead.
        string[] temp1 =resText.text.Split('\r');
        if (temp1.Length <= 1)
        {
            temp1 = resText.text.Split('\n');
        }
        nameList.Add(temp1[0]);//表头

        for (int i = 1, langth = temp1.Length; i < langth; i++)
        {
            // With CRLF text, each chunk after the first keeps a leading '\n', so "\nfoo" splits
            // into ["", "foo"] and the word sits at index 1, while an LF-only "foo" gives ["foo"]
            // at index 0, which is what Math.Min selects below.
            string[] one = temp1[i].Split('\n');
            if (one[Math.Min(one.Length - 1, 1)].Length == 0)
            {
                continue;
            }
            if (one.Length > 1)
            {
                nameList.Add(one[1]);
            }
            else
            {
                nameList.Add(one[0]);
            }
        }
    }


    public static BleakWordData GetInstance()
    {
        if (null == instance)
        {
            instance = new BleakWordData();
        }
        return instance;
    }

    /// <summary>
    /// 判断是不是非法字符
    /// </summary>
    /// <param name="name"></param>
    public bool IsIllegal(string name)
    {
        bool bo = false;
        for (int i = 0, langth = nameList.Count; i < langth; i++)
        {
            string word = nameList[i];
            // Plain substring match that stops at the first hit.
            if (name.Contains(word))
            {
                bo = true;
                break;
            }
           
        }
        return bo;
    }
}
