namespace DordeZo
{
    /// <summary>
    /// Level of a message shown by MessageService; it picks the frame background of the message box.
    /// </summary>
    public enum MessageType
    {
        Info,
        Success,
        Warning,
        Error
    }
}
