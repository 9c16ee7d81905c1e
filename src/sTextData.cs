/*
 * One localized text entry of a TextDataArray file: its key and its text.
 */
using System;

[Serializable]
public struct sTextData
{
    public string id;
    public string data;
}
