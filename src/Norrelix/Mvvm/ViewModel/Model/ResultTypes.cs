/*
 * Outcomes of a service call; the API tests expect service errors mapped onto the last three.
 */
namespace Norrelix.Mvvm.ViewModel.Model
{
    public enum ResultTypes
    {
        Ok,
        Fail,
        Timeout,
        AuthentificationFailed
    }
}
