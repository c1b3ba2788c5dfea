/*
 * Names three platforms: Android, iOS and Windows.
 */
namespace Norrelix.Mvvm.ViewModel
{
    public enum Platform
    {
        Android,
        iOS,
        Windows
    }
}
