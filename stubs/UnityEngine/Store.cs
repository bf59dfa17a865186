// Stand-in for UnityEngine.Store (the Unity Channel store SDK): the game only imports the namespace
// (InGameItemMenuListController.cs) and calls nothing in it, so it holds one plain type.
namespace UnityEngine.Store
{
    public class AppInfo
    {
    }
}
