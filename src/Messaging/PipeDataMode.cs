/*
 * Pipe data mode, Byte or Message; Byte is the default.
 */
namespace Talrotro.Messaging
{
    public enum PipeDataMode
    {
        Byte = 0,
        Message = 1
    }
}
