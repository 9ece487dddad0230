// Stand-in for SmartLocalization: the scripts only import its namespace.
namespace SmartLocalization
{
	public class LanguageManager
	{
		public static LanguageManager Instance { get; } = new LanguageManager();
	}
}
