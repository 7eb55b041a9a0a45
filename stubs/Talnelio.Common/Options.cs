// Stand-in for the host SDK's shared option store (Talnelio.Common.Options), kept in memory.
namespace Talnelio.Common
{
    public static class Options
    {
        public static string OptionExporterOptionPause { get; set; } = "10:00";

        public static string OptionExporterOptionResume { get; set; } = "17:00";

        public static bool OptionExportOptionUseAutoPauseAndResume { get; set; }
    }
}
