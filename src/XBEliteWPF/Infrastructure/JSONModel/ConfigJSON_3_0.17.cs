namespace XBEliteWPF.Infrastructure.JSONModel
{
    public partial class ConfigJSON_3_0
    {
    }
}
