using System;
using System.Text;

namespace Utility
{
    /// <summary>
    /// Shared game helpers: the default date, the dominion mode dates and the item stat kinds.
    /// </summary>
    public static class Game
    {
        /// <summary>
        /// The stat kinds of an item. The numbers are the stat type numbers of the item data, in this
        /// order from 0.
        /// </summary>
        public enum EItemStatus
        {
            Attack,
            Defence,
            HP,
            HPRegen,
            AttackSpeed,
            Critical,
            CriticalRate,
            Dodge,
            BloodSuck,
            Fightback
        }

        /// <summary>
        /// The value of a date that was never set.
        /// </summary>
        public static readonly DateTime DEFAULT_DATE_TIME = DateTime.MinValue;

        /// <summary>
        /// A builder shared by the display texts; each user clears it first.
        /// </summary>
        public static StringBuilder stringBuilder2 = new StringBuilder();

        public static bool IsCheckDefaultTime(ref DateTime t)
        {
            return t == DEFAULT_DATE_TIME;
        }

        /// <summary>
        /// The dominion mode account (settlement) time ends at the midnight that follows the play end.
        /// </summary>
        public static DateTime GetDominionModeAccountEndTime()
        {
            return Singleton<AccountInfo>.Instance.dominionModePlayEndDate.Date.AddDays(1);
        }

        /// <summary>
        /// Today if it is that weekday, otherwise the first later day that is.
        /// </summary>
        public static DateTime GetNextWeekday(DayOfWeek day)
        {
            DateTime today = DateTime.Today;
            return today.AddDays(((int)day - (int)today.DayOfWeek + 7) % 7);
        }
    }
}
