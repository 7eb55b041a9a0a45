namespace Emc.Documentum.Rest.Utility
{
    /// <summary>
    /// Specifies the severity of a log event.
    /// </summary>
    public enum LogLevel
    {
        /// <summary>
        /// Information leading vs the Log Event to fix/implement
        /// </summary>
        DEBUG,

        /// <summary>
        /// Information that is diagnostically helpful to people more than
        /// just developers/Admins.
        /// </summary>
        INFO,

        /// <summary>
        /// Software is able to recover from an unintended or anomalous
        /// situation.
        /// </summary>
        WARNING,

        /// <summary>
        /// Software is unable to recover from an unintended or anomalous
        /// situation. Shutdown is a possible course of action.
        /// </summary>
        ERROR,

        /// <summary>
        /// There has been a complete shutdown of software and intervention is
        /// required.
        /// </summary>
        FATAL,
    }
}
