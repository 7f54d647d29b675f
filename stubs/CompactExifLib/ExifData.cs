// Stand-in for the rest of CompactExifLib: only the members ScreenshotWatcher calls.
namespace CompactExifLib
{
}
