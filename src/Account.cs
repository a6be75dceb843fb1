using UnityEngine;
using System.Collections.Generic;
using System.Security.Cryptography;
using System;
using Utility;

/// <summary>
/// 계정 정보와 관련된 class 입니다.
/// </summary>
[System.Serializable]
public class Account
{
    /// <summary>
    /// 해쉬키, 암호화 기본 키 값
    /// </summary>
    private const string hashKey = "HASH_KEY_PLACEHOLDER";

    /// <summary>
    /// 유저 ID
    /// </summary>
    public string UID;

    /// <summary>
    /// 회원 아이디, 콘텐츠 서버와 통신에 사용
    /// </summary>
    public string MemberID;

    /// <summary>
    /// 유저 Nickname
    /// </summary>
    public string NickName;

    /// <summary>
    /// 유저 Level
    /// </summary>
    public string Level;

    /// <summary>
    /// 유저 Experience
    /// </summary>
    public string Exp;

    /// <summary>
    /// 유저가 보유한 Gem 개수
    /// </summary>
    public string Gem;

    /// <summary>
    /// 유저 Energy
    /// </summary>
    public string Key;

    /// <summary>
    /// 유저 Energy Max
    /// </summary>
    public string Key_Max;

    /// <summary>
    /// 유저 Stamina
    /// </summary>
    public string Heart;

    /// <summary>
    /// 유저 Stamina Max
    /// </summary>
    public string Heart_Max;

    /// <summary>
    /// Hero Battle 입장 횟수 최대 수치
    /// </summary>
    public int HeroBattleMax = 10;        

    /// <summary>
    /// Hero Battle 입장 횟수
    /// </summary>
    public int HeroBattleCount;

    /// <summary>
    /// Arena 입장 횟수 최대 수치
    /// </summary>
    public int ArenaMax = 10;

    /// <summary>
    /// Arena 입장 횟수
    /// </summary>
    public int ArenaCount;

    /// <summary>
    /// 스토리 던전 실패 횟수
    /// </summary> 
    public int StoryFailCount;

    /// <summary>
    /// 미궁 실패 횟수
    /// </summary>
    public int InfiniteFailCount;

    /// <summary>
    /// 유저가 보유한 Gold 개수
    /// </summary>
    public string Gold;

    /// <summary>
    /// 유저가 가지고 있는 망치 개수
    /// </summary>       
    public string Hammer;

    /// <summary>
    /// The inventory caps are held in CryptoFloat, not as plain floats. The string passed to each
    /// one differs per field.
    /// </summary>
    private CryptoFloat encMaxItemInvenCount = new CryptoFloat("ItemInvenCount");
    public float MaxItemInvenCount
    {
        get { return encMaxItemInvenCount.value; }
        set { encMaxItemInvenCount.value = value; }
    }

    private CryptoFloat encMaxHeroInvenCount = new CryptoFloat("HeroInvenCount");
    public float MaxHeroInvenCount { 
        get { return encMaxHeroInvenCount.value; }
        set { encMaxHeroInvenCount.value = value; }
    }
    
    /// <summary>
    /// 수호석 : 방어력 수호석 개수
    /// </summary>
    public string defStone;

    /// <summary>
    /// 명석 : 근거리 공격 명석 개수
    /// </summary>
    public string meleeStone;

    /// <summary>
    /// 홍옥 : 원거리 공격 홍옥 개수
    /// </summary>
    public string rangeStone;

    /// <summary>
    /// 정령석 : 힐(회복)동료 정령석 개수
    /// </summary>
    public string healStone;

    /// <summary>
    /// 소탕권 개수
    /// </summary>
    public string sweepTicket;

    /// <summary>
    /// 포인트 개수
    /// </summary>
    public string deckPoint;

    /// <summary>
    /// 이전 레벨, 레벨업 계산용
    /// </summary>
    public string PrevLevel;

    /// <summary>
    /// 이전 경험치, 플레이 성과 및 얻은 경험치 계산용
    /// </summary>
    public string PrevExp;

    public bool IsVIP
    {
        // Any VIPLevel above zero counts as VIP; zero and negative levels do not.
        get { return this.VIPLevel > 0 ? true : false; }
    }

    public string PrevKey_Max;
    public string PrevHeart_Max;
    public int VIPLevel;
    public int VIPExp;
    public int DailyPurchaseKey;
    public int DailypurchaseRelickey;
	public string Guild_ID;                                 //혈맹 고유번호. 0이면 혈맹에 가입되지 않은 상태이다.

    public GuildUserInfo.EGrade MyGuildGrade    //  나의 길드 등급 조회. 
    {
        get {
            GuildUserInfo.EGrade stGrade = GuildUserInfo.EGrade.Normal;

            // Null or empty grade text maps to Normal; any other text must be an integer or
            // int.Parse throws.
            if (string.IsNullOrEmpty(Singleton<AccountInfo>.Instance.Account.Guild_MyGrade))
            {
                stGrade = GuildUserInfo.EGrade.Normal;
            }
            else
            {
                // This reads the grade through the singleton's Account, not through this instance.
                stGrade = (GuildUserInfo.EGrade)int.Parse(Singleton<AccountInfo>.Instance.Account.Guild_MyGrade);
            }

            return stGrade;
        }
    }
    public string Guild_MyGrade;

    public int Guild_GiveHeartType;
    public string Guild_GiveHeartCount;
    public string Guild_CoolTimeGiveHeart;

    public int GuildPresentGrade;                           //혈맹 선물의 유효 등급
    public DateTime GuildPresentValidTime;                  //혈맹선물의 유효 시간

    public string Guild_TowerDefenseScore;         //혈맹 극한전 완료 시 저장
    public string Guild_TowerDefensePlayNum;       //혈맹 극한전 입장횟수. 공습만 달성 보상 표시에 사용 & 즉시 전투시 추가

    /// <summary>
    /// A member is in a guild only when Guild_ID is non-empty and not "0". This reads the
    /// singleton's Account, not this instance.
    /// </summary>
    public bool HasGuild()
    {
        return !string.IsNullOrEmpty(Singleton<AccountInfo>.Instance.Account.Guild_ID) && Singleton<AccountInfo>.Instance.Account.Guild_ID != "0";
    }

	public string RemainedSpeedUP;
    public string RemainedExpUP;
    public string RemainedMegaphone;    //확성기 갯수

    public string PurchasePointMonth;       //월 구매 누적.
    public string PurchasePointAllTime;     //전체 구매 누적.

    public string HeroMatchPoint;       //영웅전투 대전 시즌 포인트
    public string HeroMatchNum;         //영웅전투 대전 횟수
    public string HeroMatchWinNum;      //영웅전투 대전 승리한 횟수
    public string HeroMatchRanking;     //영웅전투 대전 현재 시즌 랭킹
    public string HeroMatchRankingRate; //영웅전투 대전 현재 시즌 랭킹 Percent
    public string HeroMatchLastRanking; //영웅전투 대전 지난 시즌 랭킹
    public string HeroMatchLastRankingRate; //영웅전투 대전 지난 시즌 랭킹 Percent

    public string StoryModeCurrentMap;

    public String InfinityTowerCurrentFloor;

    public string Friend_InviteNum;     //입장횟수
    public string Friend_CommendedNum;   //스타 개수

    public string TowerDefense_Point;               //공습보스 나의 시즌 포인트
    public string TowerDefense_Ranking;
    public string TowerDefense_RankingRate;
    public string TowerDefense_PlayNum_Day;         //오늘 공습보스 입장 횟수
    public string TowerDefense_LastPoint;           //공습보스 지난 시즌 포인트
    public string TowerDefense_LastRanking;         //공습보스 지난 시즌 순위
    public string TowerDefense_LastRankingRate;     //공습보스 지난 시즌 상위 %
    public string TowerDefense_PlayNum;             //공습보스 누적 입장 횟수

    private string encryptedTowerDefenseBossMaxHP;                        //월드 보스 최대 체력
    private string encryptedTowerDefenseBossHP;                           //월드 보스 현재 체력
    public string TowerDefense_BossIndex;                           //월드 보스 인덱스
    public DateTime TowerDefense_StartDate;                         //월드 보스 시작 시간
    public DateTime TowerDefense_EndDate;                           //월드 보스 종료 시간
    public DateTime TowerDefense_LastStartDate;                     //월드 보스 지난 시간
    public DateTime TowerDefense_EnterCoolTimeEndDate;              //월드 보스 입장 하기 쿨 타임 종료 시간

    public double TowerDefense_BossMaxHP
    {
        get
        {
            // The UID is the key, so UID must be set before this value is first written, and it
            // must not change afterwards, or the stored text cannot be read back.
            return double.Parse(Utility.AES.AESDecrypt128(encryptedTowerDefenseBossMaxHP, this.UID));
        }
        set
        {
            // The value is stored as its default ToString text and read back with double.Parse, so
            // both sides rely on the same culture format.
            encryptedTowerDefenseBossMaxHP = Utility.AES.AESEncrypt128(value.ToString(), this.UID);
        }
    }
    public double TowerDefense_BossHP
    {
        get
        {
            return double.Parse(Utility.AES.AESDecrypt128(encryptedTowerDefenseBossHP, this.UID));
        }
        set
        {
            encryptedTowerDefenseBossHP = Utility.AES.AESEncrypt128(value.ToString(), this.UID);
        }
    }

    /// <summary>
    /// 공습 보스 상태 구분 값
    /// </summary>
    public enum EWorldBossStatus
    {
        ALIVE,
        WAITING,
        DEAD,
        GETAWAY,
        NONE
    }
    /// <summary>
    /// 공습 보스 현재 상태
    /// </summary>
    public EWorldBossStatus TowerDefense_BossStatus;      //공습 보스 활성화 여부

    /// <summary>
    /// 서버 시간과 보스 체력으로 공습 보스 상태를 갱신
    /// </summary>
    public void UpdateBossStatus()
    {
        // Dominion mode days and an unset start date both force NONE before any time comparison,
        // so the date fields are not read against the server time in those cases.
        if (Singleton<AccountInfo>.Instance.IsDominionModeDay() || Utility.Game.IsCheckDefaultTime(ref Singleton<AccountInfo>.Instance.Account.TowerDefense_StartDate))
        {
            TowerDefense_BossStatus = EWorldBossStatus.NONE;
            return;
        }

        TimeSpan remain = TimeSpan.Zero;
        // The boss is WAITING while the server time is at or before the start date; a zero
        // difference still counts as WAITING, not ALIVE.
        remain = Singleton<AccountInfo>.Instance.Account.TowerDefense_StartDate.Subtract(Singleton<AccountInfo>.Instance.serverTime);
        if (remain.TotalMilliseconds >= 0d)
        {
            Singleton<AccountInfo>.Instance.Account.TowerDefense_BossStatus = EWorldBossStatus.WAITING;
            return;
        }

        // From here the start has passed. Inside the window, health decides DEAD or ALIVE; after
        // the end date the boss is DEAD only if its health is at or below zero, otherwise GETAWAY.
        remain = Singleton<AccountInfo>.Instance.Account.TowerDefense_EndDate.Subtract(Singleton<AccountInfo>.Instance.serverTime);
        if (remain.TotalMilliseconds >= 0d)
        {
            // TowerDefense_BossHP decrypts and parses on every read, so it throws if the encrypted
            // field was never set or does not parse as a double.
            TowerDefense_BossStatus = TowerDefense_BossHP <= 0d ? EWorldBossStatus.DEAD : EWorldBossStatus.ALIVE;
        }
        else if (TowerDefense_BossHP != TowerDefense_BossMaxHP)
        {
            TowerDefense_BossStatus = TowerDefense_BossHP <= 0d ? EWorldBossStatus.DEAD : EWorldBossStatus.GETAWAY;
        }
        else
        {
            TowerDefense_BossStatus = EWorldBossStatus.GETAWAY;
        }
    }

    public int Relic_CurrentStep;                   //옛날 유적 스텝 정보(몇층까지 깻는지)
    public int Relic_Ancient_Num;                   //옛날 유적 현재 고대용석 보유량
    public int Relic_MagicMeal_Num;                 //옛날 유적 현재 마법의 식사 보유량
    public int Relic_TicketCount;                  //옛날 유적 티켓 개수
    public int Relic_TicketMax = 15;              //옛날 유적 티켓 최대 보유 개수
    public float Relic_PassedTimeAfterUpdated;  //티켓 차감 후 '오프라인 보상 처리' 패킷의 응답으로 갱신(StretchTime(_totalTime)) 직전. 이것을 도입하기 전까지, 조작된 오프라인 보상을 받을 수 있었음.

    public Dictionary<string, InvitedFriendInfo> DidInviteFriends = new Dictionary<string, InvitedFriendInfo>();

    /// <summary>
    /// 초대한 친구 정보 조회
    /// </summary>
    public InvitedFriendInfo FindInviteFriend(string UserID)
    {
        // The early return on an empty dictionary gives the same result as the key check below. A
        // null UserID would throw in ContainsKey.
        if (DidInviteFriends.Count == 0)
        {
            return null;
        }
        if (DidInviteFriends.ContainsKey(UserID))
        {
            return DidInviteFriends[UserID];
        }
        return null;
    }

    /// <summary>
    /// 초대한 친구 정보 등록. 이미 있으면 기존 정보 반환
    /// </summary>
    public InvitedFriendInfo SetInviteFriend(string UserID, string InviteTime)
    {
        // Registration is first-wins: a repeat call keeps the original InvitedTime and ignores the
        // new one.
        if (DidInviteFriends.ContainsKey(UserID))
        {
            return DidInviteFriends[UserID];
        }
        InvitedFriendInfo friendInfo = new InvitedFriendInfo();
        friendInfo.UserID = UserID;
        friendInfo.InvitedTime = InviteTime;
        DidInviteFriends.Add(UserID, friendInfo);
        return DidInviteFriends[UserID];
    }

    public string DeckIndex;        //현재 선택된 덱 번호
    public string SharedHeroUID;    //현재 설정된 지원영웅 UID

    /// <summary>
    /// 현재 설정된 지원영웅의 리소스 ID. 없으면 0
    /// </summary>
    public int SharedHeroResIndex
    {
        get
        {
            // With no matching hero, the result is 0.
            HeroInfo hero = Singleton<AccountInfo>.Instance.GetHero(SharedHeroUID);
            if (hero != null)
            {
                return hero.ResID;
            }
            return 0;
        }
    }

    public int TutorialStep2;       //신규 튜토리얼(? 명 전투만)
    public string TutorialStep;
    public bool bFristRecharge;
    
    public string AccountSanction;  //레베를 버닝과 연동되는 제재가 단계별로 걸림 0, 1, 2, 3(3은 블럭이라서 진입이 안됨)

    /// <summary>
    /// <para>마지막으로 게임을 실행한 시간부터, Hero Battle 실행 횟수가 0씩 감소하기 시작해, Max 도달까지 시간이 얼마나 지났는지. </para>
    /// <para>마지막 Arena 실행한 시간부터 지금까지 경과 시간. else 처리 조건은 Offline 처리에만 의미가 있음. 2종류 다 필요함. Key와 Arena 별개로 2개 있음으로 헷갈릴 수 도 있음. </para>
    /// <para>Key와 Arena 별개로 2개 있음으로 헷갈릴 수 도 있음. </para>
    /// </summary>
    public float HeroBattle_PassedTimeAfterUpdated;
    /// <summary>
    /// <para>마지막으로 게임을 실행한 시간부터, Arena가 0개씩 감소하기 시작해, Max 도달까지 시간이 얼마나 지났는지. </para>
    /// <para>마지막 Arena 실행한 시간부터 지금까지 경과 시간. else 처리 조건은 Offline 처리에만 의미가 있음. 2종류 다 필요함. Key와 Arena 별개로 2개 있음으로 헷갈릴 수 도 있음. </para>
    /// </summary>
    public float Arena_PassedTimeAfterUpdated;
    /// <summary>
    /// 마지막 던전 실행한 시간부터 지금까지 경과 시간. else 처리 조건은 Offline 처리에만 의미가 있음.
    /// 히어로 배틀, 아레나, 키가 모두 0 이하일 경우에만 오프라인 처리를 진행한다.
    /// </summary>
    public float Key_PassedTimeAfterUpdated;
    public int FriendDeleteCount;       //친구 삭제 가능 횟수
    public int FriendBattleKey;         //친구 전투 비용
    public bool AllowOpenProfilePhoto;       //등록 사진 공개 여부
    public bool AllowRecvMsg;               //상대방들 PVP 실행 시, 메시지 수신 여부.

    public int InviteFriendStackCount;  //친구 추천 수신 갯수
    public int InviteFriendCount;       //현재 친구 숫자 (삭제 참조값)

    public int ArenaPartyFormation;     //아레나 파티 구성 정보
    public byte ArenaRankGrade;         //아레나 티어 등급

    public int NewbieRewardIndex;       //신규 유저 보상 인덱스 값 
}

/// <summary>
/// 글로벌 버프 DB
/// </summary>
[System.Serializable]
public class GlobalBuff
{
    public string EncBuffIndex;
    public string BuffIndex
    {
        get
        {
            // The no-key overload is used here, unlike the Account and equipment fields, which key
            // by UID.
            return Utility.AES.AESDecrypt128(EncBuffIndex);
        }
        set
        {
            EncBuffIndex = Utility.AES.AESEncrypt128(value);
        }
    }

    public int slot;
    public int consumeType;
    public int count;
    
    private string EncExpire;
    public string expire
    {
        get
        {
            return Utility.AES.AESDecrypt128(EncExpire);
        }
        set
        {
            EncExpire = Utility.AES.AESEncrypt128(value);
        }
    }

    /// <summary>
    /// Both fields go through their setters so that the encrypted backing fields are never empty
    /// after construction.
    /// </summary>
    public GlobalBuff()
    {
        BuffIndex = "0";
        expire = "0001-01-01 12:00:00";
    }
}

[System.Serializable]
public class EventBuff
{
    public int BuffIndex;
    public DateTime StartTime;
    public DateTime EndTime;

    public EventBuff()
    {
        BuffIndex = 0;
        StartTime = DateTime.MinValue;
        EndTime = DateTime.MinValue;
    }
}
