/// <summary>
/// Result passed to request callbacks: a success flag, a message and a response code.
/// </summary>
public class ServerData
{
    public bool status;

    public string msg;

    public string code;
}
