/*
 * Resource flow direction: Source at 1, Sink at 2.
 */
namespace GameAnalyticsSDK
{
    public enum GAResourceFlowType
    {
		Source = 1,
		Sink = 2
    }
}
