/// <summary>
/// A mentee of the account, or a user who applied to become one.
/// </summary>
public class MenteeInfo
{
    public enum MenteeType
    {
        Mentee,
        Applicant
    }

    public string UID;
    public MenteeType Type;
}
