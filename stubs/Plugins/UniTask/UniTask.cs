// Stands in for UniTask (Cysharp.Threading.Tasks): the project imports the namespace and awaits nothing from it.
namespace Cysharp.Threading.Tasks
{
    public readonly struct UniTask
    {
    }
}
