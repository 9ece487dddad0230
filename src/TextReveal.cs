/*
 * Types a message into the TextMeshPro text beside it, CharactersPerSecond visible characters a
 * second (unscaled time, so slow motion does not stall it). Rich text tags such as <color=#...>
 * are written whole, so the colours hold while typing. A message may hold several pages split by
 * <page>: StartTextReveal types the first, NextPage the next. IsDone is true once the current
 * page shows in full.
 */
using System;
using TMPro;
using UnityEngine;

public class TextReveal : MonoBehaviour
{
    public float CharactersPerSecond = 40f;

    const string PageBreak = "<page>";

    TextMeshProUGUI textField;
    string[] pages = new string[0];
    int page;
    int shown;
    float timer;

    public bool IsDone { get; private set; } = true;

    TextMeshProUGUI TextField
    {
        get
        {
            if (textField == null)
                textField = GetComponent<TextMeshProUGUI>();
            return textField;
        }
    }

    public void StartTextReveal(string _text)
    {
        pages = _text.Split(new[] { PageBreak }, StringSplitOptions.None);
        page = 0;
        StartPage();
    }

    public bool HasNextPage()
    {
        return page + 1 < pages.Length;
    }

    public void NextPage()
    {
        if (HasNextPage())
        {
            page++;
            StartPage();
        }
    }

    public void ClearTextField()
    {
        pages = new string[0];
        page = 0;
        shown = 0;
        IsDone = true;
        TextField.text = string.Empty;
    }

    void StartPage()
    {
        shown = 0;
        timer = 0;
        IsDone = pages[page].Length == 0;
        TextField.text = string.Empty;
    }

    void Update()
    {
        if (IsDone)
            return;

        string _page = pages[page];
        timer += Time.unscaledDeltaTime * CharactersPerSecond;
        while (timer >= 1f && shown < _page.Length)
        {
            timer -= 1f;
            shown = SkipTags(_page, Math.Min(_page.Length, SkipTags(_page, shown) + 1));
        }

        TextField.text = _page.Substring(0, shown);
        IsDone = shown >= _page.Length;
    }

    /// <summary>
    /// Steps over the whole tags starting at _i.
    /// </summary>
    static int SkipTags(string _s, int _i)
    {
        while (_i < _s.Length && _s[_i] == '<')
        {
            int end = _s.IndexOf('>', _i);
            if (end < 0)
                break;
            _i = end + 1;
        }
        return _i;
    }
}
