// Stand-in for NodeCanvas's behaviour trees: only the namespace, which InterfaceTest imports.
// Compiled with the game, the empty declaration is enough for the using directive to resolve.
namespace NodeCanvas.BehaviourTrees
{
}
