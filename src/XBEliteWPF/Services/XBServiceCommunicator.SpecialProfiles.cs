using System.Threading.Tasks;

namespace XBEliteWPF.Services
{
    /// <summary>
    /// The communicator the program created, as the profile compiler reaches it (Instance), and
    /// the removal of the special profiles the compiler asks for before it applies a config.
    /// </summary>
    public partial class XBServiceCommunicator
    {
        public static XBServiceCommunicator Instance { get; private set; }

        /// <summary>
        /// The special profiles are the ones bit 1 of the profile's second flag byte marks (the
        /// built profile extensions' IsSpecialProfilePresent; the older copy calls it
        /// IsNintendoConsoleHoneypotPresent), so they are the Nintendo console honeypot profiles and
        /// are deleted as those are.
        /// </summary>
        public async Task DeleteSpecialProfiles()
        {
            await DeleteNintendoConsoleHoneypotProfiles();
        }
    }
}
