/*
 * Names two icon states: STATE_ON is 0, STATE_OFF is 1.
 */
namespace OEM_KS98
{
    public enum StateIcon
    {
        STATE_ON,
        STATE_OFF
    }
}
