/// <summary>
/// Game version.
/// </summary>
public class GameVersion
{
	/// <summary>
	/// Each platform keeps its own version string, with a differing number of parts.
	/// </summary>
	public const string ANDROID = "1.0.0";
    public const string IOS = "1.0";
    public const string WP = "1.0.0.0";
}
