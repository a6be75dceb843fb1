/// <summary>
/// The subtitle an object shows while the named chapter is played.
/// </summary>
[System.Serializable]
public class ChapterWithLanguageSubItem
{
    public string chapterName;
    public LanguageSubItem lanSub;
}
