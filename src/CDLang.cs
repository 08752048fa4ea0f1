/*
 * Config row: one text of the language table (table CDLang).
 */
using System;

/// <summary>
/// 语言表
/// </summary>
[Serializable]
public class CDLang
{
    public int id;
    public string text;
}
