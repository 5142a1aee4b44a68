// Stand-in for UnityEngine.Analytics: the scripts only import the namespace.
namespace UnityEngine.Analytics
{
}
