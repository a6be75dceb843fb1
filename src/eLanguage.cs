/// <summary>
/// The audio and subtitle languages.
/// </summary>
public enum eLanguage
{
    KOR,
    ENG,
    CHN,
    JAP
}
