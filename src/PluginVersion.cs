/// <summary>
/// Holds the plugin's version string as a compile-time constant.
/// </summary>
public class PluginVersion
{
	public const string Version = "1.0.1a";
}
