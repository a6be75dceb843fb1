/// <summary>
/// The country a build is made for (Launch.LaunchConfig.CountryCode).
/// </summary>
public enum eCountryCode
{
    CHN
}
