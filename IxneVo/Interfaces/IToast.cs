/*
 * Declares showing a short message string as a toast.
 */
namespace IxneVo.Interfaces
{
    public interface IToast
    {
        void Show(string message);
    }
}
