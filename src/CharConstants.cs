/// <summary>
/// Named character constants for the comma, colon, hyphen and newline separators.
/// </summary>
public static class CharConstants
{
	public const char _COMMA = ',';
	public const char _COLON = ':';
	public const char _HYPHEN = '-';
	public const char _NEWLINE = '\n';
}
