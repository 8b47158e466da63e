/*
 * Progression status values: Start 1, Complete 2, Fail 3.
 */
namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus
    {
		Start = 1,
		Complete = 2,
		Fail = 3
    }
}
