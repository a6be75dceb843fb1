/*
 * Holds one user's equipment item, keeping most of its stats only as AES-encrypted strings keyed
 * by UID + Key. The setters also write plain "ForDisplay" copies, which nothing here reads back.
 * GetValueText picks a stat slot, GetValue finds which of the three slots holds the requested stat
 * type, and CalcValue scales that slot's base value by the enchant level before it is formatted
 * into the shared Game.stringBuilder2. Because every encrypted property uses UID + Key as its key,
 * UID must be assigned before those properties are set and left unchanged afterward, or later
 * reads decrypt with a different key.
 */
using UnityEngine;
using Utility;
using System.Security.Cryptography;

/// <summary>
/// 유저 장비 정보
/// </summary>
public class EquipmentInfo
{
    public enum EEquipSlot
    {
        Weapon = 0,
        Armor,
        Acces,
    }

    public string UID;

    public string Key = "KEY_PLACEHOLDER";

    public EquipmentInfo() 
    {
        // Random.Range with int bounds excludes the upper bound, so each new instance gets its own
        // numeric Key that replaces the initial value before any property is encrypted.
        Key = UnityEngine.Random.Range(12234838, 209098772).ToString();
    }

    string encryptedResID;
    public int ResIDForDisplay;
    /// <summary>
    /// The getter decrypts and parses the stored text on every read, so reading before the first
    /// set has no stored text to work from.
    /// </summary>
    public int ResID
    {
        get { return int.Parse(Utility.AES.AESDecrypt128(encryptedResID, UID + Key)); }
        set { 
            ResIDForDisplay = value;
            encryptedResID = Utility.AES.AESEncrypt128(value.ToString(), UID + Key);
        }
    }

    string resID;

    public float GradeForDisplay;
    string encryptedGrade;
    public float Grade
    {
        get { return float.Parse(Utility.AES.AESDecrypt128(encryptedGrade, UID + Key)); }
        set { 
            GradeForDisplay = value;
            encryptedGrade = Utility.AES.AESEncrypt128(value.ToString(), UID + Key);
        }
    }

    public float EnchantForDisplay;
    string encryptedEnchant;
    public float Enchant
    {
        get { return float.Parse(Utility.AES.AESDecrypt128(encryptedEnchant, UID + Key)); }
        set { 
            EnchantForDisplay = value;
            encryptedEnchant = Utility.AES.AESEncrypt128(value.ToString(), UID + Key);
        }
    }

    public float Enchant_Point;

    public int EnchantScore;

    public string EquipSlotForDisplay;
    string encryptedEquipSlot;
    public string EquipSlot
    {
        get { return Utility.AES.AESDecrypt128(encryptedEquipSlot, UID + Key); }
        set 
		{
            EquipSlotForDisplay = value;
			encryptedEquipSlot = Utility.AES.AESEncrypt128(value, UID+Key);
		}
    }

    public string Stat1_TypeForDisplay;
    string encryptedStat1_Type;
    public string Stat1_Type
    {
        get { return Utility.AES.AESDecrypt128(encryptedStat1_Type, UID + Key); }
        set 
        {
            Stat1_TypeForDisplay = value;
			encryptedStat1_Type = Utility.AES.AESEncrypt128(value, UID + Key);
		}
    }
    string encryptedStat1_Value;
    /// <summary>
    /// Unlike the type properties, the stat values keep no display copy and exist only in encrypted
    /// form.
    /// </summary>
    public float Stat1_Value
    {
        get { return float.Parse(Utility.AES.AESDecrypt128(encryptedStat1_Value, UID + Key)); }
        set { encryptedStat1_Value = Utility.AES.AESEncrypt128(value.ToString(), UID + Key); }
    }

    public string Stat2_TypeForDisplay;
    string encryptedStat2_Type;
    public string Stat2_Type
    {
        get { return Utility.AES.AESDecrypt128(encryptedStat2_Type, UID + Key); }
        set
        {
            Stat2_TypeForDisplay = value;
			encryptedStat2_Type = Utility.AES.AESEncrypt128(value, UID + Key);
		}
    }
    string encryptedStat2_Value;
    public float Stat2_Value
    {
        get { return float.Parse(Utility.AES.AESDecrypt128(encryptedStat2_Value, UID + Key)); }
        set { encryptedStat2_Value = Utility.AES.AESEncrypt128(value.ToString(), UID + Key); }
    }

    public string Stat3_TypeForDisplay;
    string encryptedStat3_Type;
    public string Stat3_Type
    {
        get { return Utility.AES.AESDecrypt128(encryptedStat3_Type, UID + Key); }
        set
        {
            Stat3_TypeForDisplay = value;
            encryptedStat3_Type = Utility.AES.AESEncrypt128(value, UID + Key);
        }
    }

    string encryptedStat3_Value;
    public float Stat3_Value
    {
        get { return float.Parse(Utility.AES.AESDecrypt128(encryptedStat3_Value, UID + Key)); }
        set { encryptedStat3_Value = Utility.AES.AESEncrypt128(value.ToString(), UID + Key); }
    }

    public int isEquip;

    public bool bIsNew;

    /// <summary>
    /// Slots are checked in order 1, 2, 3, and the first match wins. Slots 1 and 2 are parsed
    /// unconditionally, so they must hold integer text. Slot 3 is skipped when empty, and 0 is
    /// returned when no slot matches.
    /// </summary>
    public float GetValue(Utility.Game.EItemStatus eIS)
    {
        if (int.Parse(Stat1_Type) == (int)eIS)
        {
            return CalcValue(eIS, Stat1_Value);
        }
        if (int.Parse(Stat2_Type) == (int)eIS)
        {
            return CalcValue(eIS, Stat2_Value);
        }
        if(!string.IsNullOrEmpty(Stat3_Type))
        {
            if (int.Parse(Stat3_Type) == (int)eIS)
            {
                return CalcValue(eIS, Stat3_Value);
            }
        }
        return 0.0f;
    }

    /// <summary>
    /// StatIndex 0 selects slot 1, 1 selects slot 2, and any other value selects slot 3. An empty
    /// slot 3 yields an empty string. The value comes from GetValue's search by type, so if two
    /// slots share a type, the first slot's value is shown.
    /// </summary>
    public string GetValueText(int StatIndex)
    {
        // The builder is shared, so it is cleared first. The result is copied out by ToString
        // before any later call reuses it.
        Game.stringBuilder2.Length = 0;
        int itemStatus;
        if (StatIndex == 0)
        {
            itemStatus = int.Parse(Stat1_Type);
        }
        else if (StatIndex == 1)
        {
            itemStatus = int.Parse(Stat2_Type);
        }
        else
        {
			if (string.IsNullOrEmpty(Stat3_Type))
            {
                return string.Empty;
            }
            else
            {
                itemStatus = int.Parse(Stat3_Type);
            }
		}

        float value = GetValue((Game.EItemStatus)itemStatus);
        switch ((Game.EItemStatus)itemStatus)
        {
            case Game.EItemStatus.Attack:
            case Game.EItemStatus.Defence:
            case Game.EItemStatus.HP:
            case Game.EItemStatus.HPRegen:
                // CeilToInt rounds up, so 12.1 shows as 13.
                Game.stringBuilder2.AppendFormat("{0}", Mathf.CeilToInt(value));
                break;
            case Game.EItemStatus.AttackSpeed:
                Game.stringBuilder2.AppendFormat("{0:0.0}", value);
                break;
            case Game.EItemStatus.Critical:
                // Critical is scaled to a whole-number display: 0.125 becomes 12.5 and then shows
                // as 13.
                value = value * 100f;
                Game.stringBuilder2.AppendFormat("{0}", Mathf.CeilToInt(value));
                break;
            case Game.EItemStatus.CriticalRate:
            case Game.EItemStatus.Dodge:
            case Game.EItemStatus.BloodSuck:
                // P1 multiplies by 100 and appends a percent sign with one decimal, so 0.052 shows
                // as 5.2 percent, with spacing set by the current culture. Status types with no
                // case leave the builder empty and return an empty string.
                Game.stringBuilder2.AppendFormat("{0:P1}", value);
                break;
            case Game.EItemStatus.Fightback:
                Game.stringBuilder2.AppendFormat("{0}", Mathf.CeilToInt(value));
                break;
        }
        return Game.stringBuilder2.ToString();
    }

    /// <summary>
    /// Multiplicative stats grow by 3% per enchant level when Enchant &gt; 0. For example, Attack
    /// 100 at Enchant 5 gives 100 × 1.03^5 ≈ 115.93. The other stats add a fixed step per level.
    /// Unlisted types return 0.
    /// </summary>
    public float CalcValue(Game.EItemStatus eIS, float fValue)
    {
        float retValue = 0f;

        switch (eIS)
        {
            case Game.EItemStatus.Attack:
                retValue = fValue * (Enchant > 0 ? Mathf.Pow(1.03f, Enchant) : 1f);
                break;
            case Game.EItemStatus.AttackSpeed:
                retValue = fValue + Enchant * 0.1f;
                break;
            case Game.EItemStatus.BloodSuck:
                retValue = fValue + Enchant * 0.1f;
                // BloodSuck base 5 at Enchant 2 gives 5 + 0.2 = 5.2, and × 0.01 = 0.052, the
                // fraction that P1 formatting expects.
                retValue *= 0.01f;
                break;
            case Game.EItemStatus.Critical:
                retValue = fValue + Enchant * 0.01f;
                break;
            case Game.EItemStatus.CriticalRate:
                retValue = fValue + Enchant * 0.001f;
                break;
            case Game.EItemStatus.Defence:
                retValue = fValue * (Enchant > 0 ? Mathf.Pow(1.03f, Enchant) : 1f);
                break;
            case Game.EItemStatus.Dodge:
                retValue = fValue + Enchant * 0.15f;
                // Dodge base 3 at Enchant 4 gives 3 + 0.6 = 3.6, which becomes the fraction 0.036.
                retValue *= 0.01f;
                break;
            case Game.EItemStatus.Fightback:
                retValue = fValue * (Enchant > 0 ? Mathf.Pow(1.03f, Enchant) : 1f);
                break;
            case Game.EItemStatus.HP:
                retValue = fValue * (Enchant > 0 ? Mathf.Pow(1.03f, Enchant) : 1f);
                break;
            case Game.EItemStatus.HPRegen:
                retValue = fValue * (Enchant > 0 ? Mathf.Pow(1.03f, Enchant) : 1f);
                break;
        }
        return retValue;
    }

   
}
