// Stand-in for the host SDK's branding constants (Talnelio.Common.Branding.Branding).
namespace Talnelio.Common.Branding
{
    public static class Branding
    {
        public const string CompanyName = "Talnelio";
    }
}
