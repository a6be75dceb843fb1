/// <summary>
/// A chapter: the name of its chapter object and the scene that holds it.
/// </summary>
[System.Serializable]
public class ChapterData
{
    public string chapterName;
    public string sceneName;

    public ChapterData(string chapterName, string sceneName)
    {
        this.chapterName = chapterName;
        this.sceneName = sceneName;
    }
}
