// Stand-in of the Unity engine (not Unity itself): UnityEngine.Assertions, which src/ names but whose members it does not call.
namespace UnityEngine.Assertions
{
}
