/// <summary>
/// One subtitle in the four subtitle languages.
/// </summary>
[System.Serializable]
public class LanguageSubItem
{
    public string kor;
    public string eng;
    public string chn;
    public string jap;
}
