/*
 * Holds the signed-in player's client-side state in one component: the account record, heroes,
 * equipment, five decks, friends, battle friends, mentees and applicants, the guild, buffs, hero
 * book entries and refresh timestamps. Awake registers the first instance as the singleton and
 * keeps it across scene loads, while Init and Clear rebuild the containers. Start launches a
 * coroutine that ticks every 0.2 seconds to advance a local copy of the server clock and recharge
 * keys. Deck slots store hero UIDs and heroes store equipment UIDs, so the deck, hero and
 * equipment methods resolve and clear those string links against the shared dictionaries. Event,
 * buff and dominion checks compare against the advanced server time, and most list-refresh checks
 * use the local clock.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Callback signature for GetHeroDele, which calls it once per stored hero with that hero's UID key
/// and its HeroInfo.
/// </summary>
public delegate void GetHeroDelegate(string HeroUID, HeroInfo heroInfo);

/// <summary>
/// Inherits Singleton&lt;AccountInfo&gt;, and both Awake and ForceDelete write that base class's
/// static instance field directly.
/// </summary>
public class AccountInfo : Singleton<AccountInfo> {
    public static string UniqueIdentifier = "395845861";
    public static string ForType = "0";
    public static string PushToken = string.Empty;		//IXRINIA PUSH 받기 위해 필요한 값
    public static string IXRINIA_AuthToken=string.Empty;
    public static bool bRequestNewbieReward = false;		//신규 보상 요청중인지..

    /// <summary>
    /// Destroys the current instance's GameObject at once and nulls the static slot, so the next
    /// AccountInfo whose Awake runs becomes the registered instance instead of being dropped as a
    /// duplicate.
    /// </summary>
    public static void ForceDelete() {
        if (Singleton<AccountInfo>.Instance != null) {
            DestroyImmediate(Singleton<AccountInfo>.Instance.gameObject);
        }
        Singleton<AccountInfo>.instance = null;
    }

    public Account Account {
        get {
            return account;
        }
    }

    public GuildInfo Guild {
        get {
            return guild;
        }
    }

    /// <summary>
    /// Compared with the local clock by IsRefreshTimeGuildFriends; while it still holds the default
    /// DateTime, the elapsed time is huge and the first check returns true.
    /// </summary>
    public System.DateTime RefreshGuildInfoTime;           //클랜 정보
    public System.DateTime RefreshRecGuildListTime;            //추천 클랜 목록
    
    /// <summary>
    /// Refresh interval in seconds for the recommended guild list, read by
    /// IsRefreshTimeRecGuildList and exposed read-only through MaxRecGuildListSec.
    /// </summary>
    private int RecGuildListSeconds = 5;
    public int MaxRecGuildListSec   
    {
        get
        {
            return RecGuildListSeconds;        
        }        
    }



    int SwitchIndex = 0;
    public int switchIndex {
        get {
            return SwitchIndex;
        }
        set {
            SwitchIndex = value;
        }
    }

    /// <summary>
    /// While this stays at its default (DateTime.MinValue), CheckNewbieRewardCool reports no
    /// cooldown.
    /// </summary>
    public System.DateTime NewbieRewardNextTime;

    /// <summary>
    /// Keyed by book index, and the value is the bMaster flag; AddHeroBookItem only inserts new
    /// keys, and ChangeBookMasterHero only turns existing entries to true.
    /// </summary>
    Dictionary<int, bool> HeroBooks = new Dictionary<int, bool>();
    public Dictionary<int, bool> heroBooks {
        get {
            return HeroBooks;
        }
    }

    /// <summary>
    /// Index into ArrayDeckInfo used by GetCurrentDeckInfo and GetHeroInfoFromCurrentDeckSlot. It
    /// must stay within 0 to 4, because the setter does not check it and those reads throw
    /// IndexOutOfRangeException outside that range.
    /// </summary>
    private int CurrentDeckIndex = 0;       

    public int currentDeckIndex {
        get {
            return CurrentDeckIndex;
        }
        set {
            CurrentDeckIndex = value;
        }
    }

    private int Probability_Result = 0;

    private int Probability_Pick = 0;   

    private int Probability_index = -1;
    private int Probability_cnt = -1;
    private int Probability = -1;

    public int probability_index {
        get {
            return Probability_index;
        }
        set {
            Probability_index = value;
        }
    }

    public int probability_cnt {
        get {
            return Probability_cnt;
        }
        set {
            Probability_cnt = value;
        }
    }

    public int probability {
        get {
            return Probability;
        }
        set {
            Probability = value;
        }
    }
    public int probability_Result {
        get {
            return Probability_Result;
        }
        set {
            Probability_Result = value;
        }
    }

    public int probability_Pick {
        get {
            return Probability_Pick;
        }
        set {
            Probability_Pick = value;
        }
    }

    private int InfinityTowerSelectStage = 1;
    public int infinityTowerSelectStage {
        get {
            return InfinityTowerSelectStage;
        }
        set {
            InfinityTowerSelectStage = value;
        }
    }

    /// <summary>
    /// Wall-clock moment of the previous Tick. Start sets it, and each tick measures its elapsed
    /// span from here.
    /// </summary>
    private System.DateTime RealTime_Updated;

    public System.DateTime startedLocalTime {
        get {
            return StartedLocalTime;
        }
        set {
            StartedLocalTime = value;
        }
    }

    private System.DateTime StartedLocalTime;

    string AntiqueSelHeroUID = string.Empty;
    public string antiqueSelHeroUID {
        get {
            return AntiqueSelHeroUID;
        }
        set {
            AntiqueSelHeroUID = value;
        }
    }

    /// <summary>
    /// Client-side estimate of the server clock. SetServerTime seeds it and Tick advances it by
    /// real elapsed time, and the buff, event, world boss and dominion checks all measure against
    /// it.
    /// </summary>
    private System.DateTime ServerTime;
    public System.DateTime serverTime {
        get {
            return ServerTime;
        }
        set {
            ServerTime = value;
        }
    }

    //Heroes
    Dictionary<string, HeroInfo> Heroes = new Dictionary<string, HeroInfo>();
    /// <summary>
    /// Keyed by hero UID. Deck slots hold these same UID strings, and GetHero(deck, slot) resolves
    /// them here.
    /// </summary>
    public Dictionary<string, HeroInfo> heroes {
        get {
            return Heroes;
        }
    }
    public int HeroCount {
        get {
            return Heroes.Count;
        }
    }

    //Friends
    public System.DateTime RefreshGameFriendTime;
    public System.DateTime RefreshMessageTime;         //이벤트 보상 목록

    Dictionary<string, FriendInfo> Friends = new Dictionary<string, FriendInfo>();
    /// <summary>
    /// Keyed by friend UID; FindFriend searches here before falling back to the guild member list.
    /// </summary>
    public Dictionary<string, FriendInfo> friends {
        get {
            return Friends;
        }
    }

    /// <summary>
    /// Read by position through GetTakeFriend and emptied by ClearTakeFriend.
    /// </summary>
    List<FriendBattleInfo> BattleFriends = new List<FriendBattleInfo>();

    public List<FriendBattleInfo> battleFriends {
        get {
            return BattleFriends;
        }
    }


    public System.DateTime RefreshWeeklyDungeonTime;
    //Mentee & Applicant
    public System.DateTime RefreshApplicantTime;
    public System.DateTime RefreshMenteeTime;

    /// <summary>
    /// AddMentee, RemoveMentee, FindMentee and ClearMentees send MenteeType.Mentee here and any
    /// other type to Applicantes.
    /// </summary>
    Dictionary<string, MenteeInfo> Mentees = new Dictionary<string, MenteeInfo>();

    public Dictionary<string, MenteeInfo> mentees {
        get {
            return Mentees;
        }
    }

    
    Dictionary<string, MenteeInfo> Applicantes = new Dictionary<string, MenteeInfo>();

    public Dictionary<string, MenteeInfo> applicantes {
        get {
            return Applicantes;
        }
    }

    //Equipments
    Dictionary<string, EquipmentInfo> Equipments = new Dictionary<string, EquipmentInfo>();

    /// <summary>
    /// Keyed by equipment UID; heroes point at entries through their WeaponID, ArmorID and
    /// AccessoryID strings.
    /// </summary>
    public Dictionary<string, EquipmentInfo> equipments {
        get {
            return Equipments;
        }
    }

    /// <summary>
    /// Counts equipment that no hero references in any of its three gear slots. For example, 10
    /// items with 3 worn across all heroes returns 7; each item is checked against every hero, so
    /// the cost is items times heroes.
    /// </summary>
    public int EquipmentCount_InInventory {
        get {
            int counter = 0;
            List<HeroInfo> Heros = new List<HeroInfo>(Heroes.Values);
            foreach (KeyValuePair<string, EquipmentInfo> e in Equipments) {
                bool isEquip = false;
                for (int a = 0; a < Heros.Count; a++) {
                    if (Heros[a].WeaponID == e.Key || Heros[a].ArmorID == e.Key ||
                       Heros[a].AccessoryID == e.Key) {
                        isEquip = true;
                        break;
                    }
                }

                // The item's own isEquip value is only compared for the warning log, and the count
                // always follows the hero references found above.
                bool isEquip_API = e.Value.isEquip > 0;
                if (isEquip != isEquip_API) {
                    Debug.LogWarning("Diff " + e.Value.UID);
                }
                if (isEquip == false) {
                    counter++;
                }
            }
            return counter;
        }
    }

    #region 월드보스와 144p 종합전 관련해서 추가된 함수들.
    public System.DateTime RefreshWorldBossCheckTime;//월드보스 이벤트 확인.
    public System.DateTime RefreshDominionModeLandStateCheckTime;//영지 상태 확인.
    /// <summary>
    /// Keyed by land number. GetDestoryedLandNumberList reads the number field from each value, not
    /// the key.
    /// </summary>
    public Dictionary<int, DominionLandInfo> dominionLandInfoList = new Dictionary<int, DominionLandInfo>();

    /// <summary>
    /// Returns false only when the land is known, has a non-empty guild name and
    /// Utility.Game.IsCheckDefaultTime reports true for its destroyed date; an unknown land number
    /// returns true.
    /// </summary>
    public bool IsDestoryLand(int number) {
        if (dominionLandInfoList.ContainsKey(number)) {
            if (string.IsNullOrEmpty(dominionLandInfoList[number].guildName) == false && Utility.Game.IsCheckDefaultTime(ref dominionLandInfoList[number].destoryedDate)) {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Returns an empty string both for an unknown land number and for a land whose guild name is
    /// empty.
    /// </summary>
    public string GetMasterGuildNameOfLand(int number) {
        if (dominionLandInfoList.ContainsKey(number)) {
            if (string.IsNullOrEmpty(dominionLandInfoList[number].guildName) == false) {
                return dominionLandInfoList[number].guildName;
            }
        }
        return string.Empty;
    }
    #endregion
    /// <summary>
    /// The first instance stores itself and survives scene loads. A later instance that differs
    /// from the stored one is discarded, while re-running on the stored instance does nothing.
    /// </summary>
    protected override void Awake() {
        if (Singleton<AccountInfo>.instance == null) {
            Singleton<AccountInfo>.instance = this.gameObject.GetComponent<AccountInfo>();
            DontDestroyOnLoad(this.gameObject);
        } else if (Singleton<AccountInfo>.instance != this) {
            Debug.LogWarning("A singleton already exists! Destroying new one.");
            // Only this component is destroyed, and the duplicate's GameObject stays in the scene.
            Destroy(this);
            return;
        }
    }

    /// <summary>
    /// Dates the dominion checks read are reset to Utility.Game.DEFAULT_DATE_TIME until
    /// SetDominonModeDate supplies real ones; Clear has already rebuilt the decks, and
    /// ResetDeckInfo runs again at the end.
    /// </summary>
    public override void Init() {
        Clear();
        this.DominionModeJoinStartDate = Utility.Game.DEFAULT_DATE_TIME;
        this.DominionModeJoinEndDate = Utility.Game.DEFAULT_DATE_TIME;
        this.DominionModePlayStartDate = Utility.Game.DEFAULT_DATE_TIME;
        this.DominionModePlayEndDate = Utility.Game.DEFAULT_DATE_TIME;
        this.RefreshWorldBossCheckTime = Utility.Game.DEFAULT_DATE_TIME;
        this.RefreshDominionModeLandStateCheckTime = Utility.Game.DEFAULT_DATE_TIME;

        // The gBuffArray slots are null until this loop fills them, and the global buff checks
        // dereference each slot, so Init has to run before those checks.
        for (int a = 0; a < gBuffArray.Length; a++) {
            gBuffArray[a] = new GlobalBuff();
        }
        ResetDeckInfo();
    }

    /// <summary>
    /// Replaces the account and empties heroes, equipment, friends and battle friends, and rebuilds
    /// all five decks. Mentees, applicants, hero books and land info are kept.
    /// </summary>
    public void Clear() {
        this.account = new Account();
        DeleteAllHero();
        DeleteAllEquipment();
        ResetDeckInfo();
        Friends.Clear();
        BattleFriends.Clear();
        // The guild object itself is kept, and only its member list is emptied.
        Guild.userList.Clear();
    }

    public void ResetAccount() {
        this.account = new Account();
    }


    #region Deck Related Functions
    /// <summary>
    /// Five decks: indices 0 to 3 hold DeckInfo, and the last index holds a HeroBattleDeckInfo,
    /// which is why ResetDeckInfo and ClearAllDeck treat it separately.
    /// </summary>
    private DeckInfo[] ArrayDeckInfo = new DeckInfo[5];

    public void ResetDeckInfo() {
        for (int a = 0; a < ArrayDeckInfo.Length - 1; a++) {
            ArrayDeckInfo[a] = new DeckInfo();
        }
        ArrayDeckInfo[ArrayDeckInfo.Length - 1] = new HeroBattleDeckInfo();
    }

    /// <summary>
    /// Empties each deck in place and keeps the same objects, whereas ResetDeckInfo builds new
    /// ones.
    /// </summary>
    public void ClearAllDeck() {
        for (int a = 0; a < ArrayDeckInfo.Length - 1; a++) {
            ArrayDeckInfo[a].Clear();
        }
        ArrayDeckInfo[ArrayDeckInfo.Length - 1].Clear();
    }

    /// <summary>
    /// Despite the name, returns the slot index within the given deck, or -1 when absent, giving
    /// the same result as GetSlotInDeck.
    /// </summary>
    public int IsExistHeroInDeck(int DeckIndex, string HeroUID) {
        for (int a = 0; a < ArrayDeckInfo[DeckIndex].Length; a++) {
            if (HeroUID == ArrayDeckInfo[DeckIndex].GetSlot(a)) {
                return a;
            }
        }
        return (-1);
    }

    /// <summary>
    /// Returns the deck index and scans from the last deck down. A hero placed in decks 1 and 4
    /// reports 4, and -1 means no deck holds it.
    /// </summary>
    public int IsExistHeroInDeck(string HeroUID) {
        for (int dnum = ArrayDeckInfo.Length - 1; dnum >= 0; dnum--) {
            for (int a = 0; a < ArrayDeckInfo[dnum].Length; a++) {
                if (HeroUID == ArrayDeckInfo[dnum].GetSlot(a)) {
                    return dnum;
                }
            }

        }
        return (-1);
    }

    /// <summary>
    /// Clears every slot holding the UID across all five decks and drops the party synergy flag on
    /// each cleared slot.
    /// </summary>
    public void RemoveHeroInDeck(string HeroUID) {
        for (int b = 0; b < ArrayDeckInfo.Length; b++) {
            for (int a = 0; a < ArrayDeckInfo[b].Length; a++) {
                if (HeroUID == ArrayDeckInfo[b].GetSlot(a)) {
                    ArrayDeckInfo[b].SetSlot(a, string.Empty);
                    ArrayDeckInfo[b].PartySynergy[a] = false;
                }
            }
        }
    }

    /// <summary>
    /// Same clearing as above, limited to one deck; SetDeckInfo relies on it to keep a hero in at
    /// most one slot of that deck.
    /// </summary>
    public void RemoveHeroInDeck(int DeckIndex, string HeroUID) {
        for (int a = 0; a < ArrayDeckInfo[DeckIndex].Length; a++) {
            if (HeroUID == ArrayDeckInfo[DeckIndex].GetSlot(a)) {
                ArrayDeckInfo[DeckIndex].SetSlot(a, string.Empty);
                ArrayDeckInfo[DeckIndex].PartySynergy[a] = false;
            }
        }
    }

    public int GetSlotInDeck(int DeckIndex, string HeroUID) {
        for (int a = 0; a < ArrayDeckInfo[DeckIndex].Length; a++) {
            if (HeroUID == ArrayDeckInfo[DeckIndex].GetSlot(a)) {
                return a;
            }
        }
        return (-1);
    }

    /// <summary>
    /// Swaps heroes within a deck. With slots [A, B], ReplaceDeckInfo(d, 1, "A") finds A at slot 0,
    /// sets slot 0 to B (clearing B from slot 1 and its synergy flag), then puts A into slot 1,
    /// giving [B, A]. If the target slot is empty, A simply moves there.
    /// </summary>
    public void ReplaceDeckInfo(int DeckIndex, int SlotIndex, string HeroUID) {
        //Replace
        int FindSlotIndex = GetSlotInDeck(DeckIndex, HeroUID);

        HeroInfo hInfo = GetHero(DeckIndex, SlotIndex);
        if (hInfo != null) {
            SetDeckInfo(DeckIndex, FindSlotIndex, hInfo.UID);
        }
        SetDeckInfo(DeckIndex, SlotIndex, HeroUID);
    }

    /// <summary>
    /// Clearing the UID from the deck first means moving a hero from slot 0 to slot 2 leaves slot 0
    /// empty rather than duplicating it.
    /// </summary>
    public void SetDeckInfo(int DeckIndex, int SlotIndex, string HeroUID) {
        RemoveHeroInDeck(DeckIndex, HeroUID);
        ArrayDeckInfo[DeckIndex].SetSlot(SlotIndex, HeroUID);
    }
    /// <summary>
    /// Returns false for an invalid deck or for a slot at or past the synergy array's length.
    /// </summary>
    public bool GetHeroPartySynergy(int Deck, int Slot) {
        if (!ArrayDeckInfo[Deck].IsValid())
            return false;

        if (Slot >= ArrayDeckInfo[Deck].PartySynergy.Length)
            return false;

        return ArrayDeckInfo[Deck].PartySynergy[Slot];
    }

    public DeckInfo GetCurrentDeckInfo() {
        return ArrayDeckInfo[CurrentDeckIndex];
    }

    public DeckInfo GetDeckInfo(int iIndex) {
        return ArrayDeckInfo[iIndex];
    }

    /// <summary>
    /// Returns null for an invalid deck or when the slot's UID has no hero in Heroes.
    /// </summary>
    public HeroInfo GetHero(int Deck, int Slot) {
        if (!ArrayDeckInfo[Deck].IsValid()) return null;

        DeckInfo dInfo = ArrayDeckInfo[Deck];
        string uid = dInfo.GetSlot(Slot);
        if (!Heroes.ContainsKey(uid)) {
            return null;
        }
        return Heroes[uid];
    }

    public HeroInfo GetHeroInfoFromCurrentDeckSlot(int CurrentDeckSlot) {
        return GetHero(CurrentDeckIndex, CurrentDeckSlot);
    }

    /// <summary>
    /// True as soon as any of the decks reports IsValid.
    /// </summary>
    public bool IsExistValidDeck() {
        if (ArrayDeckInfo.Length <= 0) {
            return false;
        }
        for (int a = 0; a < ArrayDeckInfo.Length; a++) {
            if (ArrayDeckInfo[a].IsValid() == true) {
                return true;
            }
        }
        return false;
    }
    #endregion
    #region Hero Related Functions

    /// <summary>
    /// A duplicate UID returns null and keeps the existing hero; otherwise the stored instance is
    /// returned.
    /// </summary>
    public HeroInfo AddHero(HeroInfo hInfo) {
        if (Heroes.ContainsKey(hInfo.UID)) {
            return null;
        }
        Heroes.Add(hInfo.UID, hInfo);
        return Heroes[hInfo.UID];
    }

    public bool DeleteHero(string UID) {
        if (!Heroes.ContainsKey(UID)) {
            return false;
        }
        return Heroes.Remove(UID);
    }

    public void DeleteAllHero() {
        Heroes.Clear();
    }

    public HeroInfo GetHero(string HeroUID) {
        if (!Heroes.ContainsKey(HeroUID)) {
            return null;
        }
        return Heroes[HeroUID];
    }

    /// <summary>
    /// Invokes the callback for every hero while enumerating Heroes, so the callback must not add
    /// or remove heroes, or the dictionary enumeration throws InvalidOperationException.
    /// </summary>
    public void GetHeroDele(GetHeroDelegate dele) {
        foreach (KeyValuePair<string, HeroInfo> h in Heroes) {
            dele(h.Key, h.Value);
        }
    }

    public int GetHeroNum() {
        return Heroes.Count;
    }

    #endregion

    #region Friend Board Related
    /// <summary>
    /// An existing entry for the UID is replaced by the new info.
    /// </summary>
    public void AddFriend(string FriendUID, FriendInfo fInfo) {
        if (Friends.ContainsKey(FriendUID)) {
            Friends.Remove(FriendUID);
        }
        Friends[FriendUID] = fInfo;
    }

    /// <summary>
    /// Null or empty UIDs return null. Known friends win over guild members with the same UID.
    /// </summary>
    public FriendInfo FindFriend(string FriendUID) {
        if (string.IsNullOrEmpty(FriendUID) == true) {
            return null;
        }

        if (this.Friends.Count > 0 && this.Friends.ContainsKey(FriendUID)) {
            return this.Friends[FriendUID];
        }

        if (this.Guild.userList.Count > 0 && this.Guild.userList.ContainsKey(FriendUID)) {
            // The guild member's shared FriendInfo is retagged as a Guild friend before it is
            // returned, so callers see that type on the stored object.
            this.Guild.userList[FriendUID].fInfo.Type = FriendInfo.FriendType.Guild;
            return this.Guild.userList[FriendUID].fInfo;
        }
        return null;
    }

    /// <summary>
    /// Removes from the friend list when present and only otherwise from the guild member list, so
    /// a UID in both leaves the guild entry in place.
    /// </summary>
    public void RemoveFriend(string FriendUID) {
        if (Singleton<AccountInfo>.Instance.friends.ContainsKey(FriendUID)) {
            Singleton<AccountInfo>.Instance.friends.Remove(FriendUID);
            return;
        } else if (this.Guild.userList.ContainsKey(FriendUID)) {
            this.Guild.userList.Remove(FriendUID);
            return;
        }
        return;
    }

    /// <summary>
    /// With bClearAll every friend goes; otherwise only friends whose Type matches. An already
    /// empty list returns early in both cases.
    /// </summary>
    public void ClearFriends(FriendInfo.FriendType type, bool bClearAll = false) {
        if (Friends.Count == 0) {
            return;
        }
        if (bClearAll) {
            Friends.Clear();
        } else {
            // Keys are gathered first because removing from a Dictionary during foreach throws.
            List<string> DeleteUIDs = new List<string>();
            foreach(KeyValuePair<string,FriendInfo> fInfo in friends) {
                if(fInfo.Value.Type == type) {
                    DeleteUIDs.Add(fInfo.Key);
                }
            }
            for(int a=0;a<DeleteUIDs.Count;a++) {
                Friends.Remove(DeleteUIDs[a]);
            }
        }
    }
    
   
    #endregion

    #region BattleFriends
    public void ClearTakeFriend() {
        battleFriends.Clear();
    }


    /// <summary>
    /// An index at or past the list's end returns null rather than throwing.
    /// </summary>
    public FriendBattleInfo GetTakeFriend(int iIndex) {
        if (battleFriends.Count <= iIndex) {
            return null;
        }
        return battleFriends[iIndex];
    }
    #endregion

    #region Mentee Related
    /// <summary>
    /// Ignores null input or an empty UID. Type Mentee goes to Mentees and every other type goes to
    /// Applicantes, replacing any entry with the same UID.
    /// </summary>
    public void AddMentee(MenteeInfo InInfo) {
        if (InInfo == null || string.IsNullOrEmpty(InInfo.UID) == true) {
            return;
        }
        if (InInfo.Type == MenteeInfo.MenteeType.Mentee) {
            if (Mentees.ContainsKey(InInfo.UID)) {
                Mentees.Remove(InInfo.UID);
            }
            Mentees[InInfo.UID] = InInfo;
        } else {
            if (Applicantes.ContainsKey(InInfo.UID)) {
                Applicantes.Remove(InInfo.UID);
            }
            Applicantes[InInfo.UID] = InInfo;
        }
    }


    /// <summary>
    /// Empty UIDs and unknown UIDs are ignored; the type picks which dictionary is searched.
    /// </summary>
    public void RemoveMentee(MenteeInfo.MenteeType InType, string UserUID) {
        if (string.IsNullOrEmpty(UserUID) == true) {
            return;
        }

        if (InType == MenteeInfo.MenteeType.Mentee) {
            if (Mentees.ContainsKey(UserUID)) {
                this.Mentees.Remove(UserUID);
            }
        } else {
            if (Applicantes.ContainsKey(UserUID)) {
                Applicantes.Remove(UserUID);
            }
        }
    }

    /// <summary>
    /// Returns null for an empty UID or a UID missing from the dictionary the type selects.
    /// </summary>
    public MenteeInfo FindMentee(MenteeInfo.MenteeType InType, string UserUID) {
        if (string.IsNullOrEmpty(UserUID) == true) {
            return null;
        }

        if (InType == MenteeInfo.MenteeType.Mentee) {
            if (Mentees.ContainsKey(UserUID)) {
                return Mentees[UserUID];
            }
        } else {
            if (Applicantes.ContainsKey(UserUID)) {
                return Applicantes[UserUID];
            }
        }
        return null;
    }

    /// <summary>
    /// Any type other than Mentee clears the applicant list.
    /// </summary>
    public void ClearMentees(MenteeInfo.MenteeType InType) {
        if (InType == MenteeInfo.MenteeType.Mentee) {
            Mentees.Clear();
        } else {
            Applicantes.Clear();
        }
    }
    #endregion

    #region Equipment Related
    /// <summary>
    /// A duplicate UID returns null and keeps the existing item; otherwise the stored instance is
    /// returned.
    /// </summary>
    public EquipmentInfo AddEquipment(EquipmentInfo iInfo) {
        if (Equipments.ContainsKey(iInfo.UID)) {
            return null;
        }
        Equipments.Add(iInfo.UID, iInfo);
        return Equipments[iInfo.UID];
    }

    public EquipmentInfo GetEquipment(string UID) {
        if (!Equipments.ContainsKey(UID)) {
            return null;
        }
        return Equipments[UID];
    }

    /// <summary>
    /// Returns the first hero wearing the item in any of its three slots. If the UID is not in
    /// Equipments, null is returned even when a hero still points at it.
    /// </summary>
    public HeroInfo GetHeroInfoByEquipment(string EquipmentUID) {
        EquipmentInfo eInfo = GetEquipment(EquipmentUID);
        if (eInfo == null) {
            return null;
        }
        foreach (KeyValuePair<string, HeroInfo> h in Heroes) {
            if (h.Value.WeaponID == EquipmentUID)
                return h.Value;

            if (h.Value.ArmorID == EquipmentUID)
                return h.Value;

            if (h.Value.AccessoryID == EquipmentUID)
                return h.Value;

        }
        return null;
    }


    /// <summary>
    /// An unknown UID logs a warning and returns false. A known one is first blanked out of every
    /// hero's weapon, armor and accessory slots, so no hero keeps a link to a removed item.
    /// </summary>
    public bool DeleteEquipment(string UID) {
        if (!Equipments.ContainsKey(UID)) {
            Debug.LogWarning("Not Found Equipment" + UID);
            return false;
        } else {
            foreach (KeyValuePair<string, HeroInfo> h in Heroes) {
                if (h.Value.WeaponID == UID)
                    h.Value.WeaponID = string.Empty;

                if (h.Value.ArmorID == UID)
                    h.Value.ArmorID = string.Empty;

                if (h.Value.AccessoryID == UID)
                    h.Value.AccessoryID = string.Empty;
            }
        }
        return Equipments.Remove(UID);
    }

    public void DeleteAllEquipment() {
        Equipments.Clear();
    }
    #endregion

    #region Key
    /// <summary>
    /// Seeds the real-time baseline before the first tick, so the first measured span is short
    /// instead of counting from the default DateTime.
    /// </summary>
    void Start() {
        RealTime_Updated = System.DateTime.Now;
        StartCoroutine(Tick());
    }


    /// <summary>
    /// Runs for the component's lifetime. Each pass measures wall-clock time since the previous
    /// pass, so a longer than expected wait still recharges keys and advances the server clock by
    /// the real elapsed amount.
    /// </summary>
    IEnumerator Tick() {
        while (true) {
            System.TimeSpan ts = System.DateTime.Now.Subtract(RealTime_Updated);
            float fRealTime_Delta = (float)ts.TotalSeconds;
            #region Need Update
            UpdateKey(fRealTime_Delta);
            #endregion

            #region Time
            // The server clock estimate moves by the same span as real time, and the baseline is
            // reset right after so the next span does not overlap.
            ServerTime += ts;
            RealTime_Updated = System.DateTime.Now;
            #endregion
            // Waits about 0.2 seconds before the next pass.
            yield return new WaitForSeconds(0.2f);
        }
    }



    /// <summary>
    /// Recharges one key per 300 seconds of accumulated time. With 3 of 5 keys, 290 seconds banked
    /// and a delta of 20, the first pass uses 10 seconds, raises the key to 4 and resets the timer,
    /// then the remaining 10 seconds are banked. Nothing happens without an account or key value.
    /// </summary>
    void UpdateKey(float fDelta) {
        if (this.Account == null) {
            return;
        }
        if (this.Account.Key == null) {
            return;
        }
        // Key is stored as text, so it goes through int.Parse; a value that is not an
        // integer throws here on the coroutine.
        int mCurrentKey = int.Parse(Account.Key);
        // Key_Max is also stored as text and parsed the same way.
        int mMaxKey = int.Parse(Account.Key_Max);

        // At or above the maximum, the timer is zeroed, so recharge restarts from zero once a key
        // is spent.
        if (mCurrentKey >= mMaxKey) {
            Account.Key_PassedTimeAfterUpdated = 0.0f;
            return;
        }

        float fRechargeKeyTime = 300.0f;
        // Looping lets one large delta, for example after a long pause, add several keys in a
        // single call.
        while (true) {
            if (Account.Key_PassedTimeAfterUpdated + fDelta > fRechargeKeyTime) {
                fDelta -= (fRechargeKeyTime - Account.Key_PassedTimeAfterUpdated);

                mCurrentKey += 1;

                // Clamps to the maximum; later passes of this loop keep the value at the maximum
                // while the remaining delta is used up.
                if (mCurrentKey >= mMaxKey) {
                    mCurrentKey = mMaxKey;
                }
                this.Account.Key = mCurrentKey.ToString();

                Account.Key_PassedTimeAfterUpdated = 0.0f;
            } else {
                Account.Key_PassedTimeAfterUpdated += fDelta;
                break;
            }
        }
    }
    #endregion

    /// <summary>
    /// Parses with DateTime.TryParse under the current culture, and on failure falls back to the
    /// device's local time.
    /// </summary>
    public void SetServerTime(string t) {
        if (!System.DateTime.TryParse(t, out ServerTime)) {
            ServerTime = System.DateTime.Now;
        }
    }

    /// <summary>
    /// The first value stored for an index wins, and later calls with the same index are ignored.
    /// </summary>
    public void AddHeroBookItem(int Index, bool bMaster) {
        if (!HeroBooks.ContainsKey(Index)) {
            HeroBooks.Add(Index, bMaster);
        }
    }

    /// <summary>
    /// Only existing entries are promoted to master, and missing indices are not added.
    /// </summary>
    public void ChangeBookMasterHero(int Index) {
        if (HeroBooks.ContainsKey(Index)) {
            HeroBooks[Index] = true;
        }
    }

    #region GLOBAL BUFF
    /// <summary>
    /// True when the slot exists, its consumeType is 1 and its count is still positive; a slot at
    /// or past the array length returns false.
    /// </summary>
    public bool CheckUseGlobalBuff(int slot) {
        if (gBuffArray.Length <= slot) {
            return false;
        }
        if (gBuffArray[slot].consumeType == 1 &&
           gBuffArray[slot].count > 0) {
            return true;
        }
        return false;
    }
    /// <summary>
    /// True only for consumeType 2 slots whose expire string parses to a moment still after the
    /// server time estimate; an unparseable string returns false.
    /// </summary>
    public bool CheckGlobalBuffCool(int slot) {
        if (gBuffArray.Length <= slot) {
            return false;
        }
        if (gBuffArray[slot].consumeType == 2) {
            DateTime dt;
            if (System.DateTime.TryParse(gBuffArray[slot].expire, out dt)) {
                TimeSpan ts = dt.Subtract(Singleton<AccountInfo>.Instance.serverTime);
                if (ts > TimeSpan.Zero) {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// A next-time still at or below DateTime.MinValue counts as no cooldown; otherwise the
    /// cooldown lasts while that time is after the server time estimate.
    /// </summary>
    public bool CheckNewbieRewardCool() {
        if (NewbieRewardNextTime <= System.DateTime.MinValue) {
            return false;
        }
        TimeSpan ts = NewbieRewardNextTime.Subtract(Singleton<AccountInfo>.Instance.serverTime);
        if (ts > TimeSpan.Zero) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Setting consumeType to 0 makes both CheckUseGlobalBuff and CheckGlobalBuffCool return false,
    /// and the expire string parses to a moment long before any server time. Count is left as it
    /// was.
    /// </summary>
    public void ClearGlobalBuff() {
        for (int i = 0; i < gBuffArray.Length; i++) {
            gBuffArray[i].consumeType = 0;
            gBuffArray[i].BuffIndex = "0";
            gBuffArray[i].expire = "0001-01-01 12:00:00";
        }
    }
    #endregion

    #region EVENT BUFF
    /// <summary>
    /// Active when StartTime is at or before the server time estimate and EndTime is still after
    /// it.
    /// </summary>
    public bool CheckUseEventBuff() {
        if (eventBuff.StartTime > Singleton<AccountInfo>.Instance.serverTime) {
            return false;
        }


        TimeSpan ts = eventBuff.EndTime.Subtract(Singleton<AccountInfo>.Instance.serverTime);
        if (ts > TimeSpan.Zero) {
            return true;
        }
        return false;
    }
    #endregion

    #region Notification Check
    /// <summary>
    /// Compares against the local clock rather than serverTime; more than 59 minutes since the last
    /// refresh allows a reload.
    /// </summary>
    public bool IsRefreshTimeGameFriends() {
        TimeSpan ts = System.DateTime.Now.Subtract(RefreshGameFriendTime);
        if (ts.TotalMinutes > 59) {       //Time to reload GameFriend list...
                return true;
        }
        return false;
    }

    /// <summary>
    /// Reload allowed after more than 10 minutes (600 seconds) on the local clock.
    /// </summary>
    public bool IsRefreshTimeGuildFriends() {
        TimeSpan ts = System.DateTime.Now.Subtract(RefreshGuildInfoTime);
        if (ts.TotalSeconds > 60 * 10) {       //Time to reload GuildFriend list...
            return true;
        }
        return false;
    }

    /// <summary>
    /// Reload allowed after more than 60 seconds on the local clock.
    /// </summary>
    public bool IsRefreshTimeMessageBox() {
        TimeSpan ts = System.DateTime.Now.Subtract(this.RefreshMessageTime);
        if (ts.TotalSeconds > 60) {       //Time to reload MessageBox list...
            return true;
        }
        return false;
    }

    /// <summary>
    /// Compares only the day-of-month numbers of the stored time and the local clock, so a change
    /// of calendar day triggers a refresh.
    /// </summary>
    public bool IsRefreshTimeWeekyDungeon() {
        if (this.RefreshWeeklyDungeonTime.Day != System.DateTime.Now.Day) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Each list has its own timestamp, and either one reloads after more than 59 minutes on the
    /// local clock.
    /// </summary>
    public bool IsRefreshTimeMenteeFriends(MenteeInfo.MenteeType InType) {
        if (InType == MenteeInfo.MenteeType.Mentee) {
            TimeSpan ts = System.DateTime.Now.Subtract(this.RefreshMenteeTime);
            if (ts.TotalMinutes > 59) {             //Time to reload Mentee list...
                return true;
            }
        } else {
            TimeSpan ts = System.DateTime.Now.Subtract(this.RefreshApplicantTime);
            if (ts.TotalMinutes > 59) {             //Time to reload Applycant list...
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Parses four stone counts stored as text and adds them; a non-numeric value throws
    /// FormatException.
    /// </summary>
    public int GetOwnSummonStoneCnt() {
        return int.Parse(Singleton<AccountInfo>.Instance.Account.defStone) +
                        int.Parse(Singleton<AccountInfo>.Instance.Account.meleeStone) +
                        int.Parse(Singleton<AccountInfo>.Instance.Account.rangeStone) +
                        int.Parse(Singleton<AccountInfo>.Instance.Account.healStone);
    }
   #endregion

    /// <summary>
    /// Uses RecGuildListSeconds, so a reload is allowed after more than 5 seconds on the local
    /// clock.
    /// </summary>
    public bool IsRefreshTimeRecGuildList() {
        System.TimeSpan ts = System.DateTime.Now.Subtract(this.RefreshRecGuildListTime);
        if (ts.TotalSeconds > RecGuildListSeconds) {             //Time to reload recommended guild list...
            return true;
        }
        return false;
    }

    #region 월드보스와 144p 전체던젼 종합전 관련 추가된부분.
    /// <summary>
    /// Weekday, hour and minute of these dates drive the dominion window checks, and the year and
    /// date parts are not compared. SetDominonModeDate fills them, and Init resets them to the
    /// default date.
    /// </summary>
    private System.DateTime DominionModeJoinStartDate;
    private System.DateTime DominionModeJoinEndDate;
    private System.DateTime DominionModePlayStartDate;
    private System.DateTime DominionModePlayEndDate;

    public System.DateTime dominionModeJoinStartDate {
        get {
            return this.DominionModeJoinStartDate;
        }
    }

    public System.DateTime dominionModeJoinEndDate {
        get {
            return this.DominionModeJoinEndDate;
        }
    }

    public System.DateTime dominionModePlayStartDate {
        get {
            return this.DominionModePlayStartDate;
        }
    }

    public System.DateTime dominionModePlayEndDate {
        get {
            return this.DominionModePlayEndDate;
        }
    }


    /// <summary>
    /// False while the account's start date is the default; otherwise true when the server time
    /// estimate lies between start and end, both ends inclusive.
    /// </summary>
    public bool IsJoinWorldBossMode() {
        if (Utility.Game.IsCheckDefaultTime(ref Singleton<AccountInfo>.Instance.Account.TowerDefense_StartDate)) {
            return false;
        }
        TimeSpan st = Singleton<AccountInfo>.Instance.serverTime.Subtract(Singleton<AccountInfo>.Instance.Account.TowerDefense_StartDate);
        if (st.TotalSeconds < 0) {
            return false;
        }
        st = Singleton<AccountInfo>.Instance.Account.TowerDefense_EndDate.Subtract(Singleton<AccountInfo>.Instance.serverTime);
        if (st.TotalSeconds < 0) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Requires the server weekday to match the join start's weekday, then an inclusive
    /// hour-and-minute window. With 20:30 to 22:10, 20:45 and 21:05 pass, 22:15 fails, and any
    /// other weekday always fails.
    /// </summary>
    public bool IsJoinGuildDominionMode() {
        if (Singleton<AccountInfo>.Instance.ServerTime.DayOfWeek == Singleton<AccountInfo>.Instance.DominionModeJoinStartDate.DayOfWeek &&
           Singleton<AccountInfo>.Instance.ServerTime.Hour >= this.DominionModeJoinStartDate.Hour) {
            if (Singleton<AccountInfo>.Instance.serverTime.Hour <= this.DominionModeJoinEndDate.Hour) {
                if (Singleton<AccountInfo>.Instance.ServerTime.Hour == this.DominionModeJoinStartDate.Hour) {
                    if (Singleton<AccountInfo>.Instance.ServerTime.Minute >= this.DominionModeJoinStartDate.Minute) {
                        return true;
                    }
                } else if (Singleton<AccountInfo>.Instance.ServerTime.Hour == this.DominionModeJoinEndDate.Hour) {
                    if (Singleton<AccountInfo>.Instance.ServerTime.Minute <= this.DominionModeJoinEndDate.Minute) {
                        return true;
                    }
                } else {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Same window logic as the join check, applied to the play start and play end dates.
    /// </summary>
    public bool IsCanPlayGuildDominionMode() {
        if (Singleton<AccountInfo>.Instance.ServerTime.DayOfWeek == Singleton<AccountInfo>.Instance.DominionModePlayStartDate.DayOfWeek &&
           Singleton<AccountInfo>.Instance.ServerTime.Hour >= this.DominionModePlayStartDate.Hour) {
            if (Singleton<AccountInfo>.Instance.serverTime.Hour <= this.DominionModePlayEndDate.Hour) {
                if (Singleton<AccountInfo>.Instance.ServerTime.Hour == this.DominionModePlayStartDate.Hour) {
                    if (Singleton<AccountInfo>.Instance.ServerTime.Minute >= this.DominionModePlayStartDate.Minute) {
                        return true;
                    }
                } else if (Singleton<AccountInfo>.Instance.ServerTime.Hour == this.DominionModePlayEndDate.Hour) {
                    if (Singleton<AccountInfo>.Instance.ServerTime.Minute <= this.DominionModePlayEndDate.Minute) {
                        return true;
                    }
                } else {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// True on the play-end weekday from the play-end hour and minute onward. On the weekday of
    /// Utility.Game.GetDominionModeAccountEndTime, it is true up to that time inclusive to the
    /// second. For example, with an end of 23:00 and an account end of 02:00 the next day, 23:30
    /// and 01:59:59 both return true.
    /// </summary>
    public bool IsAccountTimeDominionMode() {
        DateTime et = Utility.Game.GetDominionModeAccountEndTime();
        if (Singleton<AccountInfo>.Instance.ServerTime.DayOfWeek == Singleton<AccountInfo>.Instance.DominionModePlayEndDate.DayOfWeek) {
            if (Singleton<AccountInfo>.Instance.ServerTime.Hour > Singleton<AccountInfo>.Instance.DominionModePlayEndDate.Hour) {
                return true;
            } else {
                if (Singleton<AccountInfo>.Instance.ServerTime.Hour == Singleton<AccountInfo>.Instance.DominionModePlayEndDate.Hour) {
                    if (Singleton<AccountInfo>.Instance.DominionModePlayEndDate.Minute <= Singleton<AccountInfo>.Instance.ServerTime.Minute) {
                        return true;
                    }
                }
            }
        } else if (Singleton<AccountInfo>.Instance.ServerTime.DayOfWeek == et.DayOfWeek) {
            if (Singleton<AccountInfo>.Instance.ServerTime.Hour < et.Hour) {
                return true;
            } else {
                if (Singleton<AccountInfo>.Instance.ServerTime.Hour == et.Hour) {
                    if (et.Minute > Singleton<AccountInfo>.Instance.ServerTime.Minute) {
                        return true;
                    } else if (et.Minute == Singleton<AccountInfo>.Instance.ServerTime.Minute) {
                        if (et.Second >= Singleton<AccountInfo>.Instance.ServerTime.Second) {
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Compares only the weekday of the server time estimate with the play start weekday.
    /// </summary>
    public bool IsDominionModeDay() {
        if (Singleton<AccountInfo>.Instance.ServerTime.DayOfWeek == Singleton<AccountInfo>.Instance.DominionModePlayStartDate.DayOfWeek) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Never true on the dominion play weekday; on other days it is true once 30 or more minutes of
    /// server time have passed since the last check.
    /// </summary>
    public bool IsRefreshTimeWorldBossCheck() {
        if (Singleton<AccountInfo>.Instance.IsDominionModeDay() == false) {
            System.TimeSpan ts = Singleton<AccountInfo>.Instance.serverTime.Subtract(this.RefreshWorldBossCheckTime);
            if (ts.TotalMinutes >= 30) {             //Time to recheck world boss event...
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Same rule as the world boss check, applied to its own land state timestamp.
    /// </summary>
    public bool IsRefreshTimeDominoinModeLandState() {
        if (Singleton<AccountInfo>.Instance.IsDominionModeDay() == false) {
            System.TimeSpan ts = Singleton<AccountInfo>.Instance.serverTime.Subtract(this.RefreshDominionModeLandStateCheckTime);
            if (ts.TotalMinutes >= 30) {             //Time to recheck land state...
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The latest destroyed date of the lands destroyed in the world boss window. With none, the
    /// default date is returned.
    /// </summary>
    public void GetLastDestoryedLandDate(out DateTime OutInDate) {
        // Seeds with the first matching land's date and keeps any later one, so with dates 10:00,
        // 12:30 and 11:15 the result is 12:30.
        List<int> DestoryedLandNumbers = null;
        GetDestoryedLandNumberList(out DestoryedLandNumbers);

        if (DestoryedLandNumbers.Count > 0) {
            OutInDate = Singleton<AccountInfo>.Instance.dominionLandInfoList[DestoryedLandNumbers[0]].destoryedDate;
            foreach (int landNumber in DestoryedLandNumbers) {
                if (Singleton<AccountInfo>.Instance.dominionLandInfoList[landNumber].destoryedDate > OutInDate) {
                    OutInDate = Singleton<AccountInfo>.Instance.dominionLandInfoList[landNumber].destoryedDate;
                }
            }
        } else {
            OutInDate = Utility.Game.DEFAULT_DATE_TIME;
        }
    }

    /// <summary>
    /// Always returns a fresh list, which stays empty when the account's start date is the default.
    /// </summary>
    public void GetDestoryedLandNumberList(out List<int> landNumList) {
        landNumList = new List<int>();
        if (Utility.Game.IsCheckDefaultTime(ref Singleton<AccountInfo>.Instance.Account.TowerDefense_StartDate)) {
            return;
        }
        // The window runs from the start date to 3.5 hours after the end date, both ends
        // inclusive. Lands whose destroyed date is reported as default by
        // Utility.Game.IsCheckDefaultTime are skipped.
        DateTime et = Singleton<AccountInfo>.Instance.Account.TowerDefense_EndDate.AddHours(3.5);
        foreach (KeyValuePair<int, DominionLandInfo> item in Singleton<AccountInfo>.Instance.dominionLandInfoList) {
            if (Utility.Game.IsCheckDefaultTime(ref item.Value.destoryedDate) == false) {
                if (Singleton<AccountInfo>.Instance.Account.TowerDefense_StartDate <= item.Value.destoryedDate && et >= item.Value.destoryedDate) {
                    landNumList.Add(item.Value.number);
                }
            }
        }
    }

    /// <summary>
    /// A maximum HP of zero returns 0 instead of dividing.
    /// </summary>
    public float GetWorldBossHPRate() {
        Debug.LogWarning(Singleton<AccountInfo>.Instance.Account.TowerDefense_BossMaxHP);
        if (Singleton<AccountInfo>.Instance.Account.TowerDefense_BossMaxHP != 0) {
            return (float)((Singleton<AccountInfo>.Instance.Account.TowerDefense_BossHP / Singleton<AccountInfo>.Instance.Account.TowerDefense_BossMaxHP) * 10000 / 100);
        } else {
            return 0;
        }
    }
    #endregion

    /// <summary>
    /// Each time string is split on ':' and must yield at least three integer parts, for example
    /// "20:30:00", or Split indexing and int.Parse throw. Join start and end share the date of the
    /// next join weekday from Utility.Game.GetNextWeekday, and play start and end share the date of
    /// the next play weekday.
    /// </summary>
    public void SetDominonModeDate(string InJoinStartDate, string InJoinEndDate, DayOfWeek InJoinDayOfWeek, string InPlayStartDate, string InPlayEndDate, DayOfWeek InPlayDayOfWeek) {
        string[] HourFormat = InJoinStartDate.Split(':');
        DateTime dt = Utility.Game.GetNextWeekday(InJoinDayOfWeek);
        Singleton<AccountInfo>.Instance.DominionModeJoinStartDate = new System.DateTime(dt.Year, dt.Month, dt.Day, int.Parse(HourFormat[0]), int.Parse(HourFormat[1]), int.Parse(HourFormat[2]));
        HourFormat = InJoinEndDate.Split(':');
        Singleton<AccountInfo>.Instance.DominionModeJoinEndDate = new System.DateTime(dt.Year, dt.Month, dt.Day, int.Parse(HourFormat[0]), int.Parse(HourFormat[1]), int.Parse(HourFormat[2]));

        HourFormat = InPlayStartDate.Split(':');
        dt = Utility.Game.GetNextWeekday(InPlayDayOfWeek);
        Singleton<AccountInfo>.Instance.DominionModePlayStartDate = new System.DateTime(dt.Year, dt.Month, dt.Day, int.Parse(HourFormat[0]), int.Parse(HourFormat[1]), int.Parse(HourFormat[2]));
        HourFormat = InPlayEndDate.Split(':');
        Singleton<AccountInfo>.Instance.DominionModePlayEndDate = new System.DateTime(dt.Year, dt.Month, dt.Day, int.Parse(HourFormat[0]), int.Parse(HourFormat[1]), int.Parse(HourFormat[2]));
    }

    private Account account = new Account();
    private GuildInfo guild = new GuildInfo();      
    /// <summary>
    /// Five buff slots, null until Init fills them. Every global buff check bounds slot indices by
    /// this array's length.
    /// </summary>
    public GlobalBuff[] gBuffArray = new GlobalBuff[5];
    /// <summary>
    /// Read by CheckUseEventBuff through its StartTime and EndTime.
    /// </summary>
    public EventBuff eventBuff = new EventBuff();

    public Dictionary<int, string> FreeShopCool = new Dictionary<int, string>();

    private GameObject TestHeroData;
}
