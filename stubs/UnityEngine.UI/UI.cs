// Stand-in for the Unity engine's UnityEngine.UI namespace: InitCamera names it in a `using` and
// uses nothing in it, so it is empty. Compiled with src/ (Game.csproj), where it must exist.
namespace UnityEngine.UI
{
}
