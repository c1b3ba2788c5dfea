/*
 * Binding directions; Program uses SourceToTarget to copy a view model property onto a label.
 */
namespace ViewModel
{
    public enum NorrelixBindingMode
    {
        TwoWay,
        SourceToTarget
    }
}
