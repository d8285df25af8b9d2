/*
 * Holds three flags saying whether mapping, user command and mask data exist.
 */
namespace XBEliteWPF.Infrastructure
{
    public class JsonInfo
    {
        public bool IsMappingExist;

        public bool IsUserCommandExist;

        public bool IsMaskExist;
    }
}
