using System;
using UnityEngine;

/// <summary>
/// 던전혈맹전 땅정보
/// </summary>
public class DominionLandInfo
{
    public DominionLandInfo()
    {
    }

    /// <summary>
    /// 땅 번호
    /// </summary>
    public int number;
    /// <summary>
    /// 혈맹이름
    /// </summary>
    public string guildName;
    /// <summary>
    /// 혈맹마크
    /// </summary>
    public string guildMark;

    /// <summary>
    /// 점수
    /// </summary>
    public long point;
    /// <summary>
    /// 파괴된 날짜
    /// </summary>
    public DateTime destoryedDate;
}
