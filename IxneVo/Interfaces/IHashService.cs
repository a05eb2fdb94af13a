/*
 * Declares hash key generation and starting an SMS retriever receiver.
 */
namespace IxneVo.Interfaces
{
    public interface IHashService
    {
        string GenerateHashkey();

        void StartSMSRetriverReceiver();
    }
}
