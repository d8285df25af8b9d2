/*
 * Kind of external adapter a relation points at; ExternalAdapterNameConverter writes them as
 * "bluetooth", "esp32", "esp32s2", "esp32s3" and "gimx".
 */
namespace reWASDRelationsJSON_1_0
{
    public enum ExternalAdapterName
    {
        Bluetooth,
        Esp32,
        Esp32s2,
        Esp32s3,
        Gimx
    }
}
