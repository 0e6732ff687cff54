/*
 * Enumerations for analytics event parameters: error severity, resource flow direction,
 * progression status and gender, each with Undefined as its first, zero value.
 */
namespace GameAnalyticsSDK
{
    public enum GAErrorSeverity {
        Undefined,
        Debug,
        Info,
        Warning,
        Error,
        Critical
    }

    public enum GAResourceFlowType
    {
        Undefined,
        Source,
        Sink
    }

    public enum GAProgressionStatus
    {
        Undefined,
        Start,
        Complete,
        Fail
    }

    public enum GAGender
    {
        Undefined,
        male,
        female
    }
}
