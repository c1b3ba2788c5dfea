/*
 * Pairs a result value of any type with a ResultTypes status.
 */
namespace Norrelix.Mvvm.ViewModel.Model
{
    public class ResultData<T>
    {
        public T Result { get; set; }
        public ResultTypes Status { get; set; }
    }
}
