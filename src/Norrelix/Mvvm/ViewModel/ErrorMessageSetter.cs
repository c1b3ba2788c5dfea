/*
 * Declares a behaviour subclass that adds no members.
 */
namespace Norrelix.Mvvm.ViewModel
{
    public class ErrorMessageSetter : Behaviour
    {
    }
}
