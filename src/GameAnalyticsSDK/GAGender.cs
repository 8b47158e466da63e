/*
 * Gender values for analytics, numbered from 1 so zero matches none.
 */
namespace GameAnalyticsSDK
{
	public enum GAGender
	{
		Male = 1,
		Female = 2
	}
}
