/// <summary>
/// A deck: the hero UID in each slot (empty when none) and each slot's party synergy flag. A slot
/// outside the deck reads as empty and takes no hero. The deck is valid while any slot holds a hero.
/// </summary>
public class DeckInfo
{
    private string[] slots = new string[5];
    public bool[] PartySynergy = new bool[5];

    public DeckInfo()
    {
        Clear();
    }

    public int Length
    {
        get { return slots.Length; }
    }

    public void Clear()
    {
        for (int a = 0; a < slots.Length; a++)
        {
            slots[a] = string.Empty;
            PartySynergy[a] = false;
        }
    }

    public string GetSlot(int index)
    {
        if (index < 0 || index >= slots.Length)
        {
            return string.Empty;
        }
        return slots[index];
    }

    public void SetSlot(int index, string heroUID)
    {
        if (index < 0 || index >= slots.Length)
        {
            return;
        }
        slots[index] = heroUID;
    }

    public bool IsValid()
    {
        for (int a = 0; a < slots.Length; a++)
        {
            if (!string.IsNullOrEmpty(slots[a]))
            {
                return true;
            }
        }
        return false;
    }
}
