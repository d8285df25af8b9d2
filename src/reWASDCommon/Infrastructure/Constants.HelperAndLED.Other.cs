namespace reWASDCommon.Infrastructure
{
    public static class Constants
    {
        /// <summary>
        /// Each tag is joined at compile time, which only compiles because Tags.TraceWriteTag is
        /// itself a const; the joined value is baked into every assembly that reads it.
        /// </summary>
        public const string TraceWriteTagComposite = Tags.TraceWriteTag + " - Composite";
        public const string TraceWriteTagControllers = Tags.TraceWriteTag + " - Controllers";

        public const string TraceWriteTagLEDService = Tags.TraceWriteTag + " - LEDService";
        public const string TraceWriteTagApply = Tags.TraceWriteTag + " - Apply";
        public const string TraceWriteFeatureFlags = Tags.TraceWriteTag + " - FeatureFlags";
        public const string TraceWriteGoogleAnalytics = Tags.TraceWriteTag + " - Google Analytics";
    }
}
