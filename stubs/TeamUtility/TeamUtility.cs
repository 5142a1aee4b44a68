// Stand-in for TeamUtility's input manager: the scripts only name its namespace in a using.
namespace TeamUtility.IO
{
}
