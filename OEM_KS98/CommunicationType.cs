/*
 * Lists four communication modes: open and activate, transfer, close and deactivate, and All.
 */
namespace OEM_KS98
{
    public enum CommunicationType
    {
        OpenClientActivateFU,
        TransferOnly,
        CloseClientDeactivateFU,
        All
    }
}
