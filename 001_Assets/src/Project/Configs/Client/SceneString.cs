/*
 * Scene name constants, each equal to its own member name via nameof.
 */
using UnityEngine;

public class SceneString
{
    public const string Main = nameof(Main);
    public const string Game = nameof(Game);
}
