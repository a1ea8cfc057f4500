// Stand-in for the MiniJSON library: BallManager and ReferenceScript only name its namespace in a
// `using`, so it is empty. Compiled with src/ (Game.csproj), where the namespace must exist.
namespace MiniJSON
{
}
