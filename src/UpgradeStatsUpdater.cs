/// <summary>
/// The stats updater GUIEventHandler remembers as the current one.
/// </summary>
public class UpgradeStatsUpdater
{
}
