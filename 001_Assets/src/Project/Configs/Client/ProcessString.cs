/*
 * Names that processes report as ProcessName and that CutProcess switches to.
 */
using UnityEngine;

public class ProcessString
{
    public const string Main = nameof(Main);
    public const string Login = nameof(Login);
    public const string Game = nameof(Game);
}
