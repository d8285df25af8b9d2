/*
 * Names seven packet type codes. Every value fits in a single byte, from 0x70 for a report up to
 * 0xFD for keep-alive.
 */
namespace GIMX_reWASDNamespace
{
    public enum REWASD_GIMX_PACKET_TYPE
    {
        REWASD_GIMX_PACKET_TYPE_REPORT = 0x70,
        REWASD_GIMX_PACKET_TYPE_CONTROL = 0xB0,
        REWASD_GIMX_PACKET_TYPE_STALL = 0xF1,
        REWASD_GIMX_PACKET_TYPE_DESCRIPTORS = 0xF2,
        REWASD_GIMX_PACKET_TYPE_VERSION = 0xF3,
        REWASD_GIMX_PACKET_TYPE_DEBUG = 0xF4,
        REWASD_GIMX_PACKET_TYPE_KEEP_ALIVE = 0xFD,
    };
}
